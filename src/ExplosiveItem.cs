/*
 * When a Wave-tagged object hits it, the item bursts apart: its children are pushed outward and
 * released as separate bodies, and the parent is destroyed.
 */
using UnityEngine;

public class ExplosiveItem : MonoBehaviour {
    [Tooltip("力")]
    [SerializeField]
    private float _force = 5;
    // Use this for initialization
    void Start () {
		
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Wave")
        {
            // Rotating first turns all children around the center, so the push directions differ
            // on each burst.
            var randomEulerAngle = Random.Range(0, 360);
            transform.eulerAngles = new Vector3(0, 0, randomEulerAngle);
            foreach (Transform child in transform)
            {
                var dir = ((Vector2)child.position - (Vector2)transform.position).normalized;
                // Each child needs a Rigidbody2D. The force points from the parent's center toward
                // the child, scaled by _force.
                child.GetComponent<Rigidbody2D>().AddForceAtPosition(dir * _force, transform.position);
            }
            // Children are detached after the loop, so they survive the Destroy below.
            transform.DetachChildren();
            GetComponent<CircleCollider2D>().isTrigger = true;
            GameObject.Destroy(this.gameObject);
        }
    }

    // Update is called once per frame
    void Update () {
		
    }
}
