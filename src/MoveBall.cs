/*
 * Spawns a track of circle objects ahead of the ball along z with random sideways offsets, and
 * destroys any circle the ball collides with. Init lays out the first 21 circles, and CreateMore
 * appends one more twenty gaps ahead of the ball's current position. Both use previousOne, the
 * last circle spawned, to steer the next x.
 */
using UnityEngine;

public class MoveBall : MonoBehaviour {
    public static MoveBall THIS;
    public static MoveBall Instance;
    public float speed = 5f;
    public Vector2 oldPosition;
    public Vector2 newPosition;
    public GameObject circle;
    public GameObject previousOne;

    public bool isPlaying = true;

    public float distanceBetweenCircle = 7f;

    float range;

    void Awake () {
        // Both static fields point to the latest instance to wake.
        THIS = this;
        Instance = this;
    }

    void Start () {
        Init ( );
    }

    void Update () {
        
    }


    private void OnCollisionEnter ( Collision other ) {
        if (other.gameObject.tag == "circle")
        {
            Destroy (other.gameObject);
        }
    }

    public void Init () {
        // i runs from 0 to 20, giving 21 circles spaced distanceBetweenCircle apart along z, all
        // at y = 0.
        for (int i = 0; i <= 20; i ++) {
            GameObject go = Instantiate (circle, transform.position + new Vector3 (0f, 0f, distanceBetweenCircle * i), Quaternion.Euler (new Vector3 (-90f, 0f, 0f)));
            go.transform.position = new Vector3 (go.transform.position.x, 0f, go.transform.position.z);
            // The integer overload excludes the max, so randomNum is -2, -1, 0 or 1.
            float randomNum = UnityEngine.Random.Range (-2, 2);
            if (i > 0) {
                // After a circle at or left of -2.5, the sign flips to the right (for example, -2
                // becomes 2), giving 0 to 2. At or right of 2.5 it flips left, giving -2 to 0.
                if (previousOne.transform.position.x <= -2.5f) {
                    if (randomNum <= 0) {
                        randomNum = randomNum * -1;
                    }
                    go.transform.position = new Vector3 (randomNum, 0f, go.transform.position.z);
                } else if (previousOne.transform.position.x >= 2.5f) {
                    if (randomNum >= 0) {
                        randomNum = randomNum * -1;
                    }
                    go.transform.position = new Vector3 (randomNum, 0f, go.transform.position.z);
                } else {
                    go.transform.position = new Vector3 (Mathf.Clamp (randomNum, -2.5f, 2.5f), 0f, go.transform.position.z);
                }
            }
            previousOne = go;
        }
    }

    public void CreateMore () {
        // The circle is placed twenty gaps from the ball's current z, so calls made as the ball
        // advances keep the track ahead of it. y is forced to 0 below.
        GameObject go = Instantiate (circle, transform.position + new Vector3 (0f, 0f, distanceBetweenCircle * 20), Quaternion.Euler (new Vector3 (-90f, 0f, 0f)));
        float randomNum = UnityEngine.Random.Range (-2, 2);
        if (previousOne.transform.position.x <= -2.5f) {
            go.transform.position = new Vector3 (randomNum, go.transform.position.y, go.transform.position.z);
        } else if (previousOne.transform.position.x >= 2.5f) {
            go.transform.position = new Vector3 (randomNum, go.transform.position.y, go.transform.position.z);
        } else {
            go.transform.position = new Vector3 (Mathf.Clamp (randomNum, -2.5f, 2.5f), go.transform.position.y, go.transform.position.z);
        }
        go.transform.position = new Vector3 (go.transform.position.x, 0f, go.transform.position.z);
        previousOne = go;
    }



}
