/*
 * Animates a water material: each frame it sends tessellation, noise scale and a noise offset
 * scrolled by waterSpeed, and once the game ends both scale and speed shrink to floors.
 */
using UnityEngine;

public class WaveControl : MonoBehaviour
{
    public Material _mat;
    [Range(1, 20)]
    public float tess;


    Vector4 offset;

    public float waterSpeed = 1f;
    public float noiseScale;

    public GameController gameController;

    void Awake()
    {
        _mat.SetVector("_NoiseOffset", offset);
        _mat.SetFloat("_Tess", tess);
        _mat.SetFloat("_NoiseScale", noiseScale);
    }

    // Update is called once per frame
    void Update()
    {
        _mat.SetVector("_NoiseOffset", offset);
        _mat.SetFloat("_Tess", tess);
        _mat.SetFloat("_NoiseScale", noiseScale);


        // The offset is sent before it advances, so the shader sees last frame's value.
        offset.y += waterSpeed * Time.deltaTime;
        offset.z += waterSpeed * Time.deltaTime;

        if(gameController.ifGameEnds == true)
        {
            if(noiseScale > 0.1f)
            {
                noiseScale -= 0.05f * Time.deltaTime;
            }
            else
            {
                noiseScale = 0.1f;
            }

            // From the default 1 at 0.05 per second, speed reaches the 0.15 floor after 17
            // seconds, which GameController waits for before allowing a replay.
            if (waterSpeed > 0.15f)
            {
                waterSpeed -= 0.05f * Time.deltaTime;
            }
            else
            {
                waterSpeed = 0.15f; //not breath anymore and save for later use
            }
        }

        
    }
}
