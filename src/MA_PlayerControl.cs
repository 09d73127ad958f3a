using UnityEngine;

/// <summary>
/// Player moves left and right, responds to button presses and collisions.
/// </summary>
public class MA_PlayerControl : MonoBehaviour
{
    /// <summary>
    /// Units per second; scaled by Time.deltaTime so speed does not depend on frame rate.
    /// </summary>
    private const float MOVE_SPEED = 10.0f;
    private Transform trans;

    public GameObject ProjectilePrefab;

    /* Use this for first frame update. */
    private void Awake()
    {
        useGUILayout = false;
        trans = transform;
    }

    /* Called when this collider collides with another. */
    private void OnCollisionEnter(Collision collision)
    {
        // Matches on the instance name, so only objects whose names begin with "Enemy(" count,
        // such as clones Unity names "Enemy(Clone)"; other names never deactivate the player.
        if (collision.gameObject.name.StartsWith("Enemy("))
        {
            gameObject.SetActive(false);
        }
    }

    /* Update is called once per frame. */
    private void Update()
    {
        /* Update the location of the player model. */
        float playerMovement = Input.GetAxis("Horizontal") * MOVE_SPEED * Time.deltaTime;

        // Position is copied, edited and written back because a field of transform.position cannot
        // be assigned directly.
        Vector3 temp = trans.position;
        temp.x += playerMovement;
        trans.position = temp;

        /* If the left mouse is pressed, add new projectile. */
        if (Input.GetMouseButtonDown(0))
        {
            temp = trans.position;
            // Spawns one unit above the player so the projectile does not start inside the ship.
            temp.y++;
            Instantiate(ProjectilePrefab, temp, ProjectilePrefab.transform.rotation);
        }
    }
}
