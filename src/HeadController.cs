using UnityEngine;

/// <summary>
/// Swings one head on a sector around its start point. The player's key thrusts it along X, then it
/// retreats. A hit locks control until the head returns to the swing's X.
/// </summary>
public class HeadController : MonoBehaviour
{
    //attach this script on each arms
    private float startPositionX;
    private float startPositionY;
    private float startPositionZ;

    //to be used to control headball which is the child of arms
    private float positionX;
    private float positionY;
    private float positionZ;

    //set large distance between origin point and headballs
    public float rangeZ;
    public float rangeX;
    //use this for sliding up and down
    public float rangeY;

    private float angle;

    //the control the overall speed
    public float speed;
    //retreatSpeed currently only can be used inside space button used because the retreat speed requires input(space key to fit the condition)
    public float retreatSpeed = 2f;

    //all things above will be published to the game controller

    public float offset;

    //--------------Control Range of X---------------
    public float ClampRangeX;
    public float ClampRangeZ = 1f;

    //-------------Who to controll-------------------
    public bool isThisRightOne;

    //-------------control it by using space key------
    private bool ifRightCanBeControlled = true;
    private bool ifLeftCanBeControlled = true;

    //during the space press, the pivot's position is controlled
    private float currentPositionX;

    //-------------start astart-------------------
    public bool isThisActivatedLeft;
    public bool isThisActivatedRight;

    private int count;


    //----------------Collision Part---------------
    public GameObject body;
    private float bodyRotationZ;
    public float leftCount;
    public float rightCount;

    //-------------Game Controller Part-------------
    public GameController gc;

    //------------Sound Effect Part-----------------
    public AudioClip[] hitSoundEffects;

    // Start is called before the first frame update
    void Start()
    {
        leftCount = 0;
        rightCount = 0;

        startPositionZ = transform.position.z;
        startPositionX = transform.position.x;
        startPositionY = transform.position.y;

        // The swing starts at 90 degrees, where the cosine is 0 and the sine is 1. So Z sits at
        // its start and X and Y sit at their full range.
        angle = 90 * Mathf.Deg2Rad;  //deg to rad

        positionZ = startPositionZ + rangeZ * Mathf.Cos(angle); //Z:Cos --> to make a sector
        positionX = startPositionX + rangeX * Mathf.Sin(angle) + offset; //X:Sin
        positionY = startPositionY + rangeY * Mathf.Sin(angle) + 0.1f; //make it slided up and down

        currentPositionX = positionX;
    }

    // Update is called once per frame
    void Update()
    {
        StartToRotate(speed); //keep it to make the code work

        if (Input.GetKeyDown("space"))
        {
            if (isThisRightOne == false && isThisActivatedLeft == true && isThisActivatedRight == true)
            {
                if (ifLeftCanBeControlled == true && gc.ifGameEnds == false)
                {
                    // A key press moves the head about 0.5 in one frame at 60 fps. The left head
                    // thrusts toward +X and the right head toward -X.
                    currentPositionX += 30f * Time.deltaTime; //move
                }
            }
            // The first press only activates this side and starts its swing. Thrusting needs both
            // sides active.
            isThisActivatedLeft = true; //to make all code work
        }
        else if (Input.GetKeyDown(KeyCode.Return))
        {
            if (isThisRightOne == true && isThisActivatedRight == true && isThisActivatedLeft == true)
            {
                if (ifRightCanBeControlled == true && gc.ifGameEnds == false)
                {
                    currentPositionX -= 30f * Time.deltaTime;
                }
            }
            isThisActivatedRight = true; //to make all code work
        }
        else
        {
            // The left head retreats toward -X and the right head toward +X. Each head is then clamped
            // to within eight press-steps of the swing position, on its own side.
            currentPositionX -= (isThisRightOne ? -1 : 1) * retreatSpeed * Time.deltaTime; //don't move

            //make sure when it comes back it won't get over the key-down point
            if (isThisRightOne == false)
            {
                print("every frame?");
                currentPositionX = Mathf.Clamp(currentPositionX, positionX, positionX + 30f * 8 * Time.deltaTime);
                //left player
            }
            else
            {
                currentPositionX = Mathf.Clamp(currentPositionX, positionX - 30f * 8 * Time.deltaTime, positionX);
                //right player
            }
        }


        //Condition to make it again can be controlled by space key

        if (isThisRightOne == false && ifLeftCanBeControlled == false)
        {
            // After a hit, the head retreats at double speed until it is back within 0.05 of the
            // swing X or past it, then control is restored.
            currentPositionX -= 2 * retreatSpeed * Time.deltaTime;

            //finetune
            if (currentPositionX <= positionX + 0.05f)
            {
                ifLeftCanBeControlled = true;
            }
        }

        if (isThisRightOne == true && ifRightCanBeControlled == false)
        {
            currentPositionX += 2 * retreatSpeed * Time.deltaTime;

            //finetune
            if (currentPositionX >= positionX - 0.05f)
            {
                ifRightCanBeControlled = true;
                //when headball go to backto the original positionX, released the lock
            }
        }
    }

    private void StartToRotate(float speed)
    {
        if (isThisRightOne == true)
        {
            if(isThisActivatedRight == true)
            {
                angle += speed * Time.deltaTime; //rotating speed
            }
        }
        else
        {
            if(isThisActivatedLeft == true)
            {
                angle += speed * Time.deltaTime; //rotating speed
            }
        }

        positionZ = startPositionZ + rangeZ * Mathf.Cos(angle);
        positionX = startPositionX + rangeX * Mathf.Sin(angle) + offset;
        positionY = startPositionY + rangeY * Mathf.Sin(angle) + 0.1f; //make it slided up and down

        transform.position = new Vector3(currentPositionX, positionY, positionZ);//update the start position each loop to get the sector

        // The clamp runs after the position is written, so a thrust can show beyond the bounds for
        // one frame.
        currentPositionX = Mathf.Clamp(currentPositionX, startPositionX - 0.8f, startPositionX + 1f);
    }

    //-----------------------------Collision Part----------------------------------------------------
    void OnCollisionEnter(Collision collision)
    {
        // Each head counts only hits from the opposite tag. GameController sums the left head's
        // rightCount and the right head's leftCount.
        if (!isThisRightOne)
        {
            if (collision.gameObject.CompareTag("EnemyRight"))
            {
                rightCount += 1;
                //when collided whthin the space state we need to comeback once
                //and it will doesn't matter for the left whether it's space or enter
                ifLeftCanBeControlled = false;
                PlayAudio();
            }
        }
        else
        {
            if (isThisRightOne)
            {
                if (collision.gameObject.CompareTag("EnemyLeft"))
                {
                    leftCount += 1;
                    ifRightCanBeControlled = false;
                    PlayAudio();
                }
            }
        }
    }
    void RetreatWhenCollideLeft()
    {
        ifLeftCanBeControlled = false;
    }

    [ContextMenu("PlayAudio")]
    public void PlayAudio()
    {
        //pick it up randomly
        int num = Random.Range(0, 5);
        GetComponent<AudioSource>().clip = hitSoundEffects[num];
        GetComponent<AudioSource>().Play(0);
    }
}
