using UnityEngine;
using UnityEngine.Rendering.PostProcessing; //dof
using UnityEngine.UI; //background color
using UnityEngine.SceneManagement; //replay

/// <summary>
/// Runs the round: the intro fade, the start key, the camera and backdrop shifting toward the
/// leader, the loser going limp, and the fade-out restart.
/// </summary>
public class GameController : MonoBehaviour
{
    //all about starting 
    public bool ifGameStarted;
    public GameObject text1;
    public GameObject text2;

    //camera progressive transition
    //lerp
    public GameObject cameraInUse;
    public GameObject cameraTarget;
    public GameObject cameraEnds;
    public float smoothSpeedBegin;

    //led camera go 
    private float target1X;
    private float target1Y;
    private float target1Z;
    //DOF
    private float target1A;

    private float target2X;
    private float target2Y;
    private float target2Z;
    private float target2A;

    private float target3X;
    private float target3Y;
    private float target3Z;
    private float target3A;
    private float target3XOffset;

    private float currentX;
    private float currentY;
    private float currentZ;
    private float currentA;

    //disable and enable after camera stops
    public GameObject fakeHead1;
    public GameObject fakeHead2;
    public GameObject head1;
    public GameObject head2;

    //depth of field
    DepthOfField ppDOF;
    float focusIntensity;
    public PostProcessVolume m_Volume;

    //Get heads'
    public HeadController left;
    public HeadController right;

    //hard code but it's fine it is to control the plane height as well as the camera position on y axis
    private float count;
    public int hitTimes;
    private float currentPlaneY;
    //control camera height and height of background group
    public GameObject plane1;
    public GameObject plane2;
    public GameObject plane3;

    //Set background color to black ->red or black->green
    public Image backgroundColor;
    float bgOpacity;

    //stop background moving when the game is over
    public bool ifGameEnds;
    //transition accumulation to the game-replay
    public WaveControl wc;//need to replay

    //use space or enter to restart
    private bool ifTurnPink;

    void Awake()
    {
        Application.targetFrameRate = 60;

        ifTurnPink = false;

        bgOpacity = 1;
        ifGameEnds = false;

        fakeHead1.SetActive(true);
        fakeHead2.SetActive(true);

        head1.SetActive(false);
        head2.SetActive(false);

        //Camera bound depth
        target1X = cameraTarget.transform.position.x;
        target1Y = cameraTarget.transform.position.y;
        target1Z = cameraTarget.transform.position.z;
        target1A = cameraTarget.transform.rotation.eulerAngles.x;

        target2X = cameraEnds.transform.position.x;
        target2Y = cameraEnds.transform.position.y;
        target2Z = cameraEnds.transform.position.z;
        target2A = cameraEnds.transform.rotation.eulerAngles.x;

        currentX = cameraInUse.transform.position.x;
        currentY = cameraInUse.transform.position.y;
        currentZ = cameraInUse.transform.position.z;
        // Subtracting 360 gives a negative pitch, so the lerp toward target1A takes the short way
        // instead of sweeping round through 0.
        currentA = cameraInUse.transform.rotation.eulerAngles.x - 360;


        //depth of field
        ppDOF = ScriptableObject.CreateInstance<DepthOfField>();
        ppDOF.enabled.Override(true);
        ppDOF.focusDistance.Override(0.1f); //0.1~3.0
        // QuickVolume makes a global volume at priority 100, so this depth of field wins over
        // lower-priority volumes on the layer.
        m_Volume = PostProcessManager.instance.QuickVolume(gameObject.layer, 100f, ppDOF);
    }

    // The quick volume and its profile outlive a scene reload, so a replay would pile them up.
    void OnDestroy()
    {
        RuntimeUtilities.DestroyVolume(m_Volume, true, true);
    }

    // Update is called once per frame
    void Update()
    {
        //Start
        backgroundColor.color = new Vector4(backgroundColor.color.r, backgroundColor.color.g, backgroundColor.color.b, bgOpacity);//because the base color is black
        // The black overlay fades in about 3.3 seconds (0.3 per second from 1). It stops at 0 and
        // stays frozen once the game ends.
        if(ifGameEnds == false)
        {
            bgOpacity -= 0.3f * Time.deltaTime;
            if (bgOpacity <= 0)
            {
                bgOpacity = 0; //when it's zero, let the loop stop
            }
        }
        

        // The total hits taken by both players drives the camera step and the backdrop height.
        // Both stay fixed once the total passes hitTimes.
        count = left.rightCount + right.leftCount;
        Debug.Log("count" + count);

        // While the total is still within hitTimes, the camera moves one hitTimes-th of the way
        // from cameraTarget to cameraEnds per hit.
        if (count <= hitTimes)
        {
            if (left.rightCount > right.leftCount)
            {
                // The X offset leans toward the leader and grows with hits. With hitTimes 10 and 4
                // hits it is -(0.5 + 0.12) = -0.62. On a tie the previous offset is kept.
                target3XOffset = -(0.5f) - ((0.3f / hitTimes) * count);
            }
            else if (left.rightCount < right.leftCount)
            {
                target3XOffset = 0.5f + ((0.3f / hitTimes) * count);
            }

            target3X = target1X + ((target2X - target1X) / hitTimes) * count + target3XOffset;
            target3Y = target1Y + ((target2Y - target1Y) / hitTimes) * count;
            target3Z = target1Z + ((target2Z - target1Z) / hitTimes) * count;
            target3A = target1A + ((target2A - target1A) / hitTimes) * count;

            // The planes rise from -0.8 to 2.63 in hitTimes equal steps.
            currentPlaneY = -0.8f + (3.43f / hitTimes) * count;
        }

        else
        {
            // The sign of the last offset picks the loser. That head loses its controller and
            // becomes a physics body, while the winner's swing settles toward rangeY 0, rangeX 0.1
            // and rangeZ 0.05.
            if (target3XOffset > 0)
            {
                left.enabled = false;
                left.GetComponent<Rigidbody>().isKinematic = false;
                if (right.rangeY < 0)
                {
                    right.rangeY += 0.05f * Time.deltaTime;
                }
                else
                {
                    right.rangeY = 0;
                }

                if (right.rangeX > 0.1f)
                {
                    right.rangeX -= 0.05f * Time.deltaTime;
                }
                else
                {
                    right.rangeX = 0.1f;
                }

                if (right.rangeZ > 0.05f)
                {
                    right.rangeZ -= 0.05f * Time.deltaTime;
                }
                else
                {
                    right.rangeZ = 0.05f;
                }
            }
            else if (target3XOffset < 0)
            {
                right.enabled = false;
                right.GetComponent<Rigidbody>().isKinematic = false;
                if (left.rangeY < 0)
                {
                    left.rangeY += 0.05f * Time.deltaTime;
                }
                else
                {
                    left.rangeY = 0;
                }
                if (left.rangeX > 0.1f)
                {
                    left.rangeX -= 0.05f * Time.deltaTime;
                }
                else
                {
                    left.rangeX = 0.1f;
                }
                if (left.rangeZ > 0.05f)
                {
                    left.rangeZ -= 0.05f * Time.deltaTime;
                }
                else
                {
                    left.rangeZ = 0.05f;
                }
            }

            // Setting this freezes the overlay fade, calms the water and shows the end text.
            ifGameEnds = true;
        }


        // Either player's key starts the game. The flag is never cleared, so the heads stay real
        // from here on.
        if (Input.GetKeyDown("space") || Input.GetKeyDown(KeyCode.Return))
        {
            ifGameStarted = true;
           
        }

        if(ifGameStarted == true)
        {
            //text disable
            text1.SetActive(false);
            text2.SetActive(false);
            //disable some fake objects
            fakeHead1.SetActive(false);
            fakeHead2.SetActive(false);
            //enable some real objects
            head1.SetActive(true);
            head2.SetActive(true);
            //start camera player


            //transition has two parts:
            //part1: transition when game starts at the very beginning
            //part2: transition when head bump each other 
            if (cameraInUse.transform.position != cameraTarget.transform.position)
            {
                //part1:
                if (count <= 1)
                {
                    currentX = Mathf.Lerp(currentX, target1X, smoothSpeedBegin);
                    currentY = Mathf.Lerp(currentY, target1Y, smoothSpeedBegin);
                    currentZ = Mathf.Lerp(currentZ, target1Z, smoothSpeedBegin);
                    currentA = Mathf.Lerp(currentA, target1A, smoothSpeedBegin);
                }
                //part2:
                else
                {
                    
                    // Smoothing is a fixed fraction per frame rather than a time-scaled one, so
                    // the speed depends on frame rate. The frame rate is pinned at 60 in Awake.
                    currentX = Mathf.Lerp(currentX, target3X, smoothSpeedBegin * 2);
                    currentY = Mathf.Lerp(currentY, target3Y, (smoothSpeedBegin / 3) * 2);
                    currentZ = Mathf.Lerp(currentZ, target3Z, (smoothSpeedBegin / 3) * 2);
                    currentA = Mathf.Lerp(currentA, target3A, (smoothSpeedBegin / 3) * 2);

                    //when the head starts collisioning, the bar will go in reverse
                    //other objects will climb up
                    float bgPlaneLerpValue = 1f * Time.deltaTime;
                    plane1.transform.position = Vector3.Lerp(plane1.transform.position, new Vector3(plane1.transform.position.x, currentPlaneY, plane1.transform.position.z), bgPlaneLerpValue);
                    plane2.transform.position = Vector3.Lerp(plane2.transform.position, new Vector3(plane2.transform.position.x, currentPlaneY, plane2.transform.position.z), bgPlaneLerpValue);
                    plane3.transform.position = Vector3.Lerp(plane3.transform.position, new Vector3(plane3.transform.position.x, currentPlaneY, plane3.transform.position.z), bgPlaneLerpValue);

                }

                cameraInUse.transform.position = new Vector3(currentX, currentY, currentZ);
                cameraInUse.transform.rotation = Quaternion.Euler(currentA, 0, 0);

                
                //depth of field
                if (ppDOF.focusDistance <= 2.4f)
                {
                    
                    // The focus eases toward 2.4. The check is made before the update, so the last
                    // step can land just past 2.4.
                    focusIntensity = Mathf.Lerp(focusIntensity, 2.4f, smoothSpeedBegin);
                    ppDOF.focusDistance.Override(focusIntensity);
                }
            }

            

            
        }

        //Game Ends Part
        if(wc.waterSpeed <= 0.15f && ifGameEnds == true)
        {
            //use space or enter to restart
            //when space is hit and game is over 
            if (Input.GetKeyDown("space") || Input.GetKeyDown(KeyCode.Return))
            {
                ifTurnPink = true;
                
            }

            if(ifTurnPink == true)
            {
                bgOpacity += 0.3f * Time.deltaTime;
            }

            // When the fade back to opaque finishes, the active scene reloads, which resets all
            // the state.
            if(bgOpacity >= 1)
            {
                //replay the game
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            }
        }
    }
}
