/*
 * Casts a forward ray each frame from Player, lifted chngPvt along its up axis and length units
 * long. A hit on a Robot, Palyer or EnemyCar tagged collider of a differently named object goes to
 * EnemyVehicalControls.OnTriggerEnter1 when IsRobot is false; other hits and misses go to
 * OnTriggerExit1. The same ray sets isGroundedd on a Ground hit and stores the hit point for
 * GetHitPoint.
 */
using UnityEngine;

public class PlayerRayController : MonoBehaviour
{
    Vector3 hitPoint;
    public Vector3 offsets;
    public float chngPvt;
    RaycastHit hit;

    public float length;
    public GameObject Player;
    private Vector3 initialPosition;
    float Distance;
    public bool isGroundedd;
    public bool IsRobot;
    public static Vector3 enemyPosition;
    void Awake()
    {
        if (!IsRobot)
        {
            // For non-robots, the ray origin is the sixth child (index 5), which has to exist or
            // GetChild throws.
            this.Player = this.transform.GetChild(5).gameObject;
        }
       initialPosition = transform.position;
    }

    void Start()
    {
        
    }

    void Update()
    {
        Vector3 forward = this.Player.transform.TransformDirection(Vector3.forward);

        Debug.DrawRay(this.Player.transform.position + Player.transform.up * chngPvt, forward * length, Color.red);
        if (Physics.Raycast(this.Player.transform.position + Player.transform.up * chngPvt, forward, out hit, length))
        {
            this.hitPoint = hit.point;
            // The name test skips hits on an object named like this one, such as its own body.
            if ((hit.collider.tag == "Robot" || hit.collider.tag == "Palyer" || hit.collider.tag == "EnemyCar") && hit.transform.name != this.transform.name)
            {
                if (!this.IsRobot)
                {
                    this.GetComponent<EnemyVehicalControls>().OnTriggerEnter1(hit.collider);
                }
            }
            else
            {
                if (!this.IsRobot)
                {
                    this.GetComponent<EnemyVehicalControls>().OnTriggerExit1(hit.collider);
                }
            }
            if (hit.collider.tag == "Ground")
            {
                this.isGroundedd = true;
            }
            else
            {
                this.isGroundedd = false;   
            }
        }
        else
        {
            if (!this.IsRobot)
            {
                // A miss has no hit collider, so this object's own collider is passed to the exit
                // handler.
                this.GetComponent<EnemyVehicalControls>().OnTriggerExit1(this.transform.GetComponent<Collider>());
            }
            this.isGroundedd = false;
        }
	}
    /// <summary>
    /// Returns the last hit point; misses keep the previous one, and it is Vector3.zero before any
    /// hit.
    /// </summary>
    public Vector3 GetHitPoint()
    {
        return this.hitPoint;
    }
}
