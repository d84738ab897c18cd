using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a random tip immediately when enabled, then a new one every 5 seconds. The same tip can
/// repeat.
/// </summary>
public class Tips : MonoBehaviour
{
    float time;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void OnEnable()
    {
        // Setting time to 0 forces a new tip on the first frame after each enable.
        time = 0;
    }
    // Update is called once per frame
    void Update()
    {
        if (time <= 0)
        {
            // Random.Range with int arguments excludes the upper bound, so every index stays
            // valid. An empty tips array would throw.
            transform.GetChild(0).GetComponent<Text>().text = GamePlayController.instance.tips[Random.Range(0, GamePlayController.instance.tips.Length)];
            time = 5;
        }


        time -= Time.deltaTime;
    }
}
