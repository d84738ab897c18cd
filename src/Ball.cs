/*
 * Handles the ball's own contacts. Every collision spawns a brief touch effect and a bounce sound,
 * and during play the triggers tagged cube2 or cube1 either end the rally or may send the ball
 * back through BallSimulating.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    private void Start()
    {
    }

    void OnCollisionEnter(Collision collision)
    {
        // The effect appears 0.05 above the contact point and is destroyed after one second.
        Destroy(Instantiate(BallSimulating.instance.touch, collision.contacts[0].point + new Vector3(0, 0.05f, 0), Quaternion.EulerRotation(new Vector3(-90, 0, 0))), 1);
        SoundController.instance.PlayBounce();
    }

    public void OnTriggerEnter(Collider other)
    {
        if (GameManager.instance.gameState != GameState.Playing)
        {
            return;
        }
        if (other.tag == "cube2")
        {
            Debug.Log("CUBE 2");
            gameObject.SetActive(false);
            // BallSimulating.Update counts time down and serves again at -1, so 0.5 leaves a pause
            // of about 1.5 seconds.
            BallSimulating.instance.time = 0.5f;
            return;
        }
        if (other.tag == "cube1")
        {
            Debug.Log("CUBE 1");
            // A ball already moving away from this zone's side is ignored; otherwise a serve is
            // returned 70% of the time and a rally shot 50%.
            if (transform.position.z < 0 && BallSimulating.instance.rb.velocity.z > 0)
            {
                return;
            }
            if (transform.position.z > 0 && BallSimulating.instance.rb.velocity.z < 0)
            {
                return;
            }
            if (BallSimulating.instance.isServe == true)
            {
                if (UnityEngine.Random.Range(0f, 1f) < 0.7f)
                {
                    BallSimulating.instance.ReturnServe();
                }
                return;
            }
            if (UnityEngine.Random.Range(0f, 1f) < 0.5f)
            {
                BallSimulating.instance.Return();
            }
        }
    }
    private void Update()
    {

    }
}
