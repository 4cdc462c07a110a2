/*
 * Rewards sunk enemies: DropPowerUps falls through from big to normal to small, so a bigger type
 * gets every roll of the smaller ones plus its own, adds a point per level passed and may show the
 * DirectionPointer. Power-ups come from a stack refilled with one each of health, speed and attack
 * in shuffled order, so each refill yields one of every kind over three drops. Each drop lands
 * within 1.5 units of the enemy on x and y.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ItemsHandler : MonoBehaviour
{
    public GameObject itemHealth;
    public GameObject itemSpeed;
    public GameObject itemAttack;

    private int enemyPoints = 0;

    private Vector3 position;

    Stack<GameObject> powerUpStack = new Stack<GameObject>();

    // One generator serves every roll, so rolls made close together stay independent.
    System.Random rnd = new System.Random();

    public void DropPowerUps(string enemyType, Vector3 positionOfEnemy)
    {
        position = positionOfEnemy;
        switch (enemyType)
        {
            case "big":
                DropPowerUp();
                ShowDirectionByChance(50);
                enemyPoints++;
                // A big ship earns 3 points, a normal ship 2 and a small ship 1; enemyPoints is
                // the end-game score.
                goto case "normal";
            case "normal":
                DropPowerUp();
                DropPowerUpByChance(40);
                enemyPoints++;
                goto case "small";
            case "small":
                DropPowerUpByChance(90);
                DropPowerUpByChance(30);
                enemyPoints++;
                if (!Player.GetCure())
                {
                    // After the first small ship enemyPoints is 1, so the chance is 6; at 10
                    // points it is 33, and from 32 points on the pointer always shows.
                    ShowDirectionByChance(3 + (enemyPoints * 3));
                }
                break;
            default:
                Debug.LogWarning("Enemy type not recognised in ItemHandler");
                break;
        }
    }

    public int getEnemyPoints()
    {
        return enemyPoints;
    }

    private void DropPowerUpByChance(int chance)
    {
        // The comparison succeeds for chance + 1 of the 100 possible values, so a chance of 40
        // gives 41%.
        if(chance >= rnd.Next(0, 100))
        {
            DropPowerUp();
        }
    }

    private void ShowDirectionByChance(int chance)
    {
        if (chance >= rnd.Next(0, 100))
        {
            FindObjectOfType<DirectionPointer>().ShowDirection();
        }
    }

    private void DropPowerUp()
    {
        if (powerUpStack.Count == 0)
        {
            fillPowerUpStack();
        }

        if (powerUpStack.Count != 0)
        {
            Instantiate(powerUpStack.Pop(), new Vector3(position.x + Random.Range(-1.5f, 1.5f), position.y + Random.Range(-1.5f, 1.5f), position.z), Quaternion.Euler(new Vector3(0, 0, 0)));
        }
        else
        {
            Debug.LogWarning("fill index Stack didn't work");
        }
    }

    public void fillPowerUpStack()
    {
        // Ordering 0 to 2 by random keys shuffles them; the kind pushed last is popped first.
        int[] randomIndexes = Enumerable.Range(0, 3).OrderBy(x => rnd.Next()).ToArray();

        for (int i = 0; i < 3; i++)
        {
            switch (randomIndexes[i])
            {
                case 0:
                    powerUpStack.Push(itemHealth);
                    break;
                case 1:
                    powerUpStack.Push(itemSpeed);
                    break;
                case 2:
                    powerUpStack.Push(itemAttack);
                    break;
                default:
                    Debug.LogWarning("wrong index RandomizeIndex in ItemHandler");
                    break;
            }
        }
    }
}
