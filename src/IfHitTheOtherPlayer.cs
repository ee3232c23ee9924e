using UnityEngine;

/// <summary>
/// Only logs contacts with objects tagged EnemyRight; it changes no game state.
/// </summary>
public class IfHitTheOtherPlayer : MonoBehaviour
{


    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("EnemyRight"))
        {
            Debug.Log("Hit the right one");
        }

    }
}
