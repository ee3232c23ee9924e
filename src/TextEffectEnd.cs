/*
 * Blinks the attached UI Text only after GameController.ifGameEnds is set and the water speed has
 * dropped to 0.18 or below; until the game ends, alpha is held at 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextEffectEnd : MonoBehaviour
{
    Text text;
    float alpha;

    public float speed;

    public WaveControl wc;
    public GameController gc;

    void Awake()
    {
        text = GetComponent<Text>();
        alpha = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (!gc.ifGameEnds)
        {
            alpha = 0;
        }
        else
        {
            if (gc.ifGameEnds && wc.waterSpeed <= 0.18f)
            {
                // From alpha 0 with a positive speed, the first step dips below 0, which flips
                // speed and starts the fade-in.
                if (alpha < 0)
                {
                    speed = -speed;
                }
                else if (alpha > 1)
                {
                    speed = -speed;
                }

                alpha -= speed * Time.deltaTime;
            }
        }
       

        text.color = new Vector4(text.color.r, text.color.g, text.color.b, alpha);
    }
}
