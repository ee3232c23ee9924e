/*
 * Drives one side's start prompt: the text and its child stay hidden before the game starts or
 * once the linked HeadController marks that side activated, and in between the text blinks while
 * the child is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextEffectPlayer : MonoBehaviour
{

    Text text;
    float alpha;

    public float speed;

    public GameController gc;
    public HeadController hc;

    /// <summary>
    /// Picks whether hc.isThisActivatedRight or hc.isThisActivatedLeft decides when this prompt
    /// goes away.
    /// </summary>
    public bool isThisRight;
    public GameObject child;


    void Awake()
    {
        text = GetComponent<Text>();
        alpha = 1;
    }

    // Update is called once per frame
    void Update()
    {
        if (gc.ifGameStarted == false)
        {
            alpha = 0;
            child.SetActive(false);
        }
        else
        {
            if (isThisRight)
            {
                if (hc.isThisActivatedRight)
                {
                    child.SetActive(false);
                    alpha = 0;
                }
                else
                {
                    FlashingText();
                    child.SetActive(true);
                }

            }
            else if (hc.isThisActivatedLeft) //false right
            {
                alpha = 0;
                child.SetActive(false);
            }
            else
            {
                FlashingText();
                child.SetActive(true);
            }
        }


        // Alpha is written back every frame, so the zero set above hides the text at once.
        text.color = new Vector4(text.color.r, text.color.g, text.color.b, alpha);
    }


    /// <summary>
    /// Same bounce as TextEffect: speed flips sign whenever alpha leaves the 0 to 1 range.
    /// </summary>
    void FlashingText()
    {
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
