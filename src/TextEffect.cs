/*
 * Pulses the attached UI Text by sweeping its alpha down and up between 0 and 1 each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextEffect : MonoBehaviour
{
    Text text;
    float alpha;

    public float speed;

    void Awake()
    {
        text = GetComponent<Text>();
        alpha = 1;
    }

    // Update is called once per frame
    void Update()
    {
        // Alpha may overshoot slightly before speed flips sign.
        if (alpha < 0)
        {
            speed = -speed;
        }
        else if(alpha > 1)
        {
            speed = -speed;
        }

        alpha -= speed * Time.deltaTime;

        text.color = new Vector4(text.color.r, text.color.g, text.color.b, alpha);

    }
}
