using UnityEngine;

public class SimpleMoveExample : MonoBehaviour
{
    private Vector3 m_previous;
    private Vector3 m_target;
    private Vector3 m_originalPosition;

    /// <summary>
    /// Half-extents of the box around the start position that targets are clamped into; 3,1,3 gives
    /// a 6 x 2 x 6 box.
    /// </summary>
    public Vector3 BoundingVolume = new Vector3(3f, 1f, 3f);

    /// <summary>
    /// Multiplied by Time.deltaTime as the Lerp fraction; at 10 and 60 fps each frame covers about
    /// a sixth of the remaining way.
    /// </summary>
    public float Speed = 10;

    void Start()
    {
        // Box anchor. It is never updated, so wandering cannot drift away from the start.
        m_originalPosition = this.transform.position;
        m_previous = this.transform.position;
        m_target = this.transform.position;
    }

    /// <summary>
    /// Each frame eases from the last position. A new target is picked only within 0.1 of the
    /// current one, and clamping can make it nearer than 0.7.
    /// </summary>
    void Update()
    {
        //LERP US TO OUR TARGET OVER A SPECIFIC AMOUNT OF TIME
        this.transform.position = Vector3.Lerp(m_previous, m_target, Time.deltaTime * Speed);

        //MAKE SURE WE REMEMBER OUR LAST POSITION
        m_previous = this.transform.position;

        //ARE WE AT OUR TARGET POSITION?
        if (Vector3.Distance(m_target, this.transform.position) < 0.1f)
        {
            //PUT US OUT TO A RANDOM DISTANCE BETWEEN 0.7 AND 4
            m_target = this.transform.position + Random.onUnitSphere * Random.Range(0.7f, 4f);

            //THEN CLAMP US TO A BOUNDING BOX OF SORTS
            m_target.Set
            (
                Mathf.Clamp(m_target.x, m_originalPosition.x - BoundingVolume.x, m_originalPosition.x + BoundingVolume.x),
                Mathf.Clamp(m_target.y, m_originalPosition.y - BoundingVolume.y, m_originalPosition.y + BoundingVolume.y),
                Mathf.Clamp(m_target.z, m_originalPosition.z - BoundingVolume.z, m_originalPosition.z + BoundingVolume.z)
            );
        }
    }
}
