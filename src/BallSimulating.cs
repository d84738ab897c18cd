/*
 * Moves the single rally ball by setting its rigidbody velocity so that it lands on a chosen
 * target after a chosen flight time. ServeBall launches it from one end to the other, and Ball's
 * trigger handler calls ReturnServe or Return to send it back, with the sides split by the sign of
 * z. The shared time field counts down each frame. Once it reaches -1 during play with no return
 * having reset it, a new serve starts from the side given by GamePlayController.whoTurn.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class BallSimulating : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it stays null until this component's Start has run.
    /// </summary>
    public static BallSimulating instance;
    public float minX;
    public float maxX;
    public float minZ;
    public float maxZ;
    public float defaultY;
    public Vector3 target;
    public GameObject BALL;
    public Rigidbody rb;
    /// <summary>
    /// Seconds left in the current flight; it keeps falling below zero, and -1 is the point at
    /// which a new serve starts.
    /// </summary>
    public float time;
    public float totalTime;
    public GameObject touch;
    public bool isServe;
    /// <summary>
    /// Counts shots since the serve: ServeBall sets 0 and ReturnServe sets 1, so Return sees 2 and
    /// then 3 on the next two rally shots.
    /// </summary>
    public int count;
    /// <summary>
    /// Scales only the serve's flight time; rally shots ignore it.
    /// </summary>
    public float speed = 1;
    private void Start()
    {
        instance = this;
        UnityEngine.Random.seed = DateTime.UtcNow.Millisecond;
        time = 0;
    }
    public void Return()
    {
        Debug.Log("RETURN");
        count++;
        // On the second and third shots the return is skipped, leaving the velocity unchanged,
        // when the ball is at negative z and player 1 trails in the current set, or at positive z
        // and player 1 leads.
        if (count == 2)
        {
            if (BALL.transform.position.z < 0 && GamePlayController.instance.currentSet == 1 && GamePlayController.instance.p1S1Score < GamePlayController.instance.p2S1Score)
            {
                return;
            }
            if (BALL.transform.position.z < 0 && GamePlayController.instance.currentSet == 2 && GamePlayController.instance.p1S2Score < GamePlayController.instance.p2S2Score)
            {
                return;
            }
            if (BALL.transform.position.z < 0 && GamePlayController.instance.currentSet == 3 && GamePlayController.instance.p1S3Score < GamePlayController.instance.p2S3Score)
            {
                return;
            }
            if (BALL.transform.position.z > 0 && GamePlayController.instance.currentSet == 1 && GamePlayController.instance.p1S1Score > GamePlayController.instance.p2S1Score)
            {
                return;
            }
            if (BALL.transform.position.z > 0 && GamePlayController.instance.currentSet == 2 && GamePlayController.instance.p1S2Score > GamePlayController.instance.p2S2Score)
            {
                return;
            }
            if (BALL.transform.position.z > 0 && GamePlayController.instance.currentSet == 3 && GamePlayController.instance.p1S3Score > GamePlayController.instance.p2S3Score)
            {
                return;
            }
        }
        else if (count == 3)
        {
            if (BALL.transform.position.z < 0 && GamePlayController.instance.currentSet == 1 && GamePlayController.instance.p1S1Score < GamePlayController.instance.p2S1Score)
            {
                return;
            }
            if (BALL.transform.position.z < 0 && GamePlayController.instance.currentSet == 2 && GamePlayController.instance.p1S2Score < GamePlayController.instance.p2S2Score)
            {
                return;
            }
            if (BALL.transform.position.z < 0 && GamePlayController.instance.currentSet == 3 && GamePlayController.instance.p1S3Score < GamePlayController.instance.p2S3Score)
            {
                return;
            }
            if (BALL.transform.position.z > 0 && GamePlayController.instance.currentSet == 1 && GamePlayController.instance.p1S1Score > GamePlayController.instance.p2S1Score)
            {
                return;
            }
            if (BALL.transform.position.z > 0 && GamePlayController.instance.currentSet == 2 && GamePlayController.instance.p1S2Score > GamePlayController.instance.p2S2Score)
            {
                return;
            }
            if (BALL.transform.position.z > 0 && GamePlayController.instance.currentSet == 3 && GamePlayController.instance.p1S3Score > GamePlayController.instance.p2S3Score)
            {
                return;
            }
        }
        isServe = false;
        // Rally shots fly for 0.9 to 1.5 seconds and aim at ground height y 0.
        totalTime = UnityEngine.Random.Range(0.9f, 1.5f);
        if (BALL.transform.position.z < 0)
        {
            // From the negative side the landing z lies between maxZ-3 and maxZ+2, e.g. 7 to 12
            // for a maxZ of 10; the other side mirrors this around minZ.
            target = new Vector3(UnityEngine.Random.Range(minX, maxX), 0, UnityEngine.Random.Range(maxZ - 3, maxZ + 2));
        }
        else
        {
            target = new Vector3(UnityEngine.Random.Range(minX, maxX), 0, UnityEngine.Random.Range(minZ - 2, minZ + 3));
        }
        time = totalTime;
        rb.velocity = BallisticVelocity_time(target, time);
    }
    public void ReturnServe()
    {
        Debug.Log("RETURN SERVE");
        isServe = false;
        // A return of a serve gets a longer flight of 1.3 to 2 seconds.
        totalTime = UnityEngine.Random.Range(1.3f, 2f);
        if (BALL.transform.position.z < 0)
        {
            target = new Vector3(UnityEngine.Random.Range(minX, maxX), 0, UnityEngine.Random.Range(maxZ - 3, maxZ + 2));
        }
        else
        {
            target = new Vector3(UnityEngine.Random.Range(minX, maxX), 0, UnityEngine.Random.Range(minZ - 2, minZ + 3));
        }
        time = totalTime;
        rb.velocity = BallisticVelocity_time(target, time);
        count = 1;
    }
    public void ServeBall()
    {
        Debug.Log("SERVE");
        // The ball is replaced by a clone and the old object is destroyed at once, so BALL and rb
        // must be rebound before anything else uses them.
        GameObject a = Instantiate(BALL.gameObject, BALL.transform.position, Quaternion.identity);
        DestroyImmediate(BALL.gameObject);
        BALL = a;
        rb = BALL.GetComponent<Rigidbody>();
        // The serve keeps its side but moves to a z between minZ and -6 or between 6 and maxZ, and
        // aims at defaultY height inside the opposite band.
        if (BALL.transform.position.z < 0)
        {
            BALL.transform.position = new Vector3(BALL.transform.position.x, BALL.transform.position.y, UnityEngine.Random.Range(minZ, -6));
            target = new Vector3(UnityEngine.Random.Range(minX, maxX), defaultY, UnityEngine.Random.Range(6, maxZ));
        }
        else
        {
            BALL.transform.position = new Vector3(BALL.transform.position.x, BALL.transform.position.y, UnityEngine.Random.Range(6, maxZ));
            target = new Vector3(UnityEngine.Random.Range(minX, maxX), defaultY, UnityEngine.Random.Range(minZ, -6));
        }
        isServe = true;
        count = 0;
        UnityEngine.Random.seed = DateTime.UtcNow.Millisecond;
        totalTime = UnityEngine.Random.Range(0.5f, 0.7f);
        time = totalTime;
        // totalTime keeps the unscaled value; e.g. 0.6 with a speed of 1.5 gives a flight of 0.9
        // seconds.
        time = time * speed;
        rb.velocity = BallisticVelocity_time(target, time);
    }
    private void Update()
    {
        time = time - Time.deltaTime;
        if (GameManager.instance.gameState != GameState.Playing)
        {
            // On Win a ball heading further into the negative side is turned toward positive z,
            // and on Lose the mirror case is turned; in either case the ball is hidden once it
            // falls below y 0.
            if (GameManager.instance.gameState == GameState.Win)
            {
                if (rb.velocity.z < 0 && BALL.transform.position.z < 0)
                {
                    rb.velocity = new Vector3(rb.velocity.x, rb.velocity.y, rb.velocity.z * -1);
                }
            }
            else if (GameManager.instance.gameState == GameState.Lose)
            {
                if (rb.velocity.z > 0 && BALL.transform.position.z > 0)
                {
                    rb.velocity = new Vector3(rb.velocity.x, rb.velocity.y, rb.velocity.z * -1);
                }
            }
            if (BALL.transform.position.y < 0)
            {
                BALL.gameObject.SetActive(false);
            }
            return;
        }

        // Reached one second after a flight's planned end with no return; a whoTurn of 1 serves
        // from positive z, and any other value serves from negative z.
        if (time <= -1)
        {
            if (BALL.gameObject.activeInHierarchy == false)
            {
                BALL.gameObject.SetActive(true);
            }
            if (GamePlayController.instance.whoTurn == 1)
            {
                BALL.transform.position = new Vector3(UnityEngine.Random.Range(minX, maxX), defaultY + 0.2f, UnityEngine.Random.Range(6, maxZ));
                ServeBall();
                isServe = true;
            }
            else
            {
                BALL.transform.position = new Vector3(UnityEngine.Random.Range(minX, maxX), defaultY + 0.2f, UnityEngine.Random.Range(minZ, -6));
                ServeBall();
                isServe = true;
            }
        }
    }
    /// <summary>
    /// The horizontal velocity covers the distance in exactly time seconds. With g =
    /// -Physics.gravity.y and h the drop from ball to target, both branches evaluate to Vy = g·t/2
    /// − h/t, so the height meets target.y at t; e.g. g 9.81, t 1 and h 1 give a Vy of 3.905.
    /// </summary>
    private Vector3 BallisticVelocity_time(Vector3 target, float time)
    {
        float Vy;
        float h = BALL.transform.position.y - target.y;
        if (time * time * 0.5f * Physics.gravity.y * -1 <= h)
        {
            Vy = -((h - time * time * 0.5f * Physics.gravity.y * -1) / time);
        }
        else
        {
            Vy = (time * time * Physics.gravity.y * -1 - 2 * h) / (2 * (Physics.gravity.y * -1) * time);
            Vy = Vy * Physics.gravity.y * -1;
        }
        return new Vector3((target.x - BALL.transform.position.x) / time, Vy, (target.z - BALL.transform.position.z) / time);
    }
}
