/*
 * Base for objects that step on a grid. Move checks a one-cell line for blockers and, if it is
 * clear, glides the Rigidbody2D there over moveTime through SmoothMovement. AttemptMove wraps Move
 * and passes a blocking component of type T to OnCantMove. Start must run first, since it caches
 * the collider, the body and the speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class MovingObject : MonoBehaviour {

    public float moveTime = 0.1f;
    public LayerMask blockingLayer;

    private PolygonCollider2D polygonCollider;
    protected Rigidbody2D rb;
    private float inverseMoveTime;


    // Use this for initialization
    protected virtual void Start () {
        polygonCollider = GetComponent<PolygonCollider2D>();
        rb = GetComponent<Rigidbody2D>();
        // Speed in units per second: with moveTime 0.1 the speed is 10 units/s, so a one-unit step
        // takes 0.1 s.
        inverseMoveTime = 1f / moveTime;
        
    }

    protected bool Move(int xDir, int yDir, out RaycastHit2D hit)
    {
        Vector2 start = transform.position;

        Vector2 end = start + new Vector2(xDir, yDir);
        // The collider is off during the linecast so the ray does not report this object itself.
        polygonCollider.enabled = false;
        hit = Physics2D.Linecast(start, end, blockingLayer);
        polygonCollider.enabled = true;
        if (hit.transform == null)
        {
            StartCoroutine(SmoothMovement(end));
            return true;
        }

        return false;

    }

    protected IEnumerator SmoothMovement(Vector3 end)
    {
        float sqrRemainingDistance = (transform.position - end).sqrMagnitude;

        // Runs once per frame until the squared distance reaches float.Epsilon; MoveTowards clamps
        // to the target, so the last frame lands on it exactly.
        while(sqrRemainingDistance>float.Epsilon)
        {
            Vector3 newPosition = Vector3.MoveTowards(rb.position, end, inverseMoveTime * Time.deltaTime);
            rb.MovePosition(newPosition);

            sqrRemainingDistance = (transform.position - end).sqrMagnitude;
            yield return null;
        }
    }

    protected virtual void  AttemptMove<T> (int xDir,int yDir)
        where T: Component
    {
        RaycastHit2D hit;
        bool canMove = Move(xDir, yDir, out hit);

        // Nothing hit means the step was free and has already started.
        if (hit.transform == null)
        {
            return;
        }
        T hitComponent = hit.transform.GetComponent<T>();

        if (!canMove && hitComponent != null)
        {
            OnCantMove<T>(hitComponent);
        }
    }

    protected void OnCantMove<T>(T component)
        where T:Component
    {
      

    }


}
