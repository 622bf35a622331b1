/*
 * Shows a short burst of coins and turns it into score. Pool activates the first count coins and
 * pushes them sideways in a direction set by Fighter.isReversDirection. It then schedules Reset
 * two seconds later; Reset hides every coin, moves it back and adds scoreAmount through
 * gameManager.
 */
using System;
using UnityEngine;

public class CoinPooler : MonoBehaviour
{

    public GameManager gameManager ;
    public Rigidbody2D[] coins;
    bool pooling;
    protected int scoreAmount;
    void Start()
    {
        pooling = false;
        // Start calls Reset, which adds scoreAmount while it is still 0, so gameManager must
        // already be assigned.
        Reset();

        // Bodies on layer 8 stop colliding with each other.
        Physics2D.IgnoreLayerCollision(8, 8);
    }
    void Reset()
    {
        pooling = false;
        foreach (Rigidbody2D coin in coins)
        {
            coin.gameObject.SetActive(false);
            coin.transform.localPosition = transform.position;

        }

        gameManager.AddScore(scoreAmount);
    }

    public void Slide()
    {
        for (int i = 0; i < coins.Length; i++)
        {

            if (Fighter.isReversDirection)
            {
                coins[i].AddForce(new Vector2(300, 0));

            }
            else
            {
                coins[i].AddForce(new Vector2(-300, 0));
            }

        }
        Debug.Log("Slide" + Time.time);

    }
    public void Pool(int count)
    {
        // A new burst during a pending one cancels the timer and runs Reset at once, so the
        // earlier amount is scored before scoreAmount is replaced.
        if (pooling)
        {

            CancelInvoke();
            Reset();

        }
        scoreAmount = count;
        // count must not exceed coins.Length, or the indexing throws.
        for (int i = 0; i < count; i++)
        {

            coins[i].transform.localPosition = Vector3.zero;
            coins[i].gameObject.SetActive(true);
            if (Fighter.isReversDirection)
            {
                coins[i].AddForce(new Vector2(UnityEngine.Random.Range(70, 0), UnityEngine.Random.Range(-30, 30)));
                coins[i].AddTorque(-2);

            }
            else
            {
                coins[i].AddForce(new Vector2(UnityEngine.Random.Range(-70, 0), UnityEngine.Random.Range(-30, 30)));
                coins[i].AddTorque(2);

            }

            // Staggers depth by index, so coin 3 gets z 0.3 and coin 10 gets z 1.
            coins[i].transform.position = new Vector3(coins[i].transform.position.x, coins[i].transform.position.y, i / 10f);

        }

        pooling = true;
        Invoke("Reset", 2);
    }
}
