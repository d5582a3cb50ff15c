/*
 * Decides what happens when a thrown tool's 2D collider touches something, branching on its own
 * tag and the other object's tag. Hitting the object tagged circle sticks the tool to it, scores a
 * hit and bumps the circle. Hitting a tool or enemy already on the circle fails the throw: the
 * circle shakes, this tool flies off screen and BoardManager is told the throw failed. Hitting a
 * loose award removes it and relaunches the tool. Once isFixed is set, later collisions are
 * ignored.
 */
using UnityEngine;

public class Tool : MonoBehaviour {

	public bool isFixed;
	public bool isMuted;
	public AudioClip hitOnEnemy;
	protected Rigidbody2D rb;
	public GameObject subTool;

	// Use this for initialization
	protected virtual void Start () {
		rb = GetComponent<Rigidbody2D> ();

	}
	

	void OnCollisionEnter2D(Collision2D collision)
	{
		if (isFixed) {
			return;
		}

		// Matches a normal tool landing on the circle, or any object tagged other whatever it
		// hits.
		if ((collision.transform.tag == "circle" && transform.tag != "enemy" && transform.tag != "award") || transform.tag == "other") {
			subTool.SetActive (true);

			if (!isMuted)
			{
				FindObjectOfType<BoardManager> ().PlayChipEffect ();
				// The level's sound folder has Sounds and every slash removed to give the keyword
				// SoundManager switches on; for example Sounds/wooden becomes wooden.
				// GetCurrentLevel is 1-based, hence the minus one.
				SoundManager.instance.PlaySingle (GameManager.gameItem [GameManager.GetCurrentLevel () - 1].circle.soundFolder.Replace("Sounds", string.Empty).Replace("/", string.Empty));
			}
			FindObjectOfType<BoardManager> ().FadeOnceCircle ();

			// Bumps the circle up to local y 1.1 and back to 1, 0.1 s each way, as hit feedback.
			LeanTween.moveLocalY (collision.transform.gameObject, 1.1f, 0.1f).setOnComplete (() =>
			{ 
				LeanTween.moveLocalY (collision.transform.gameObject, 1f, 0.1f);

			});
			FindObjectOfType<BoardManager> ().OnKnifeSuccessfullyHit (1);
		
			isFixed = true;
			// Retagging to tool makes a later throw that lands on this one take the failure
			// branch.
			tag = "tool";
			// Parenting to the circle and making the body static makes the tool turn with the
			// circle.
			transform.SetParent (collision.transform);
			GetComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Static;
		}
		else if ((collision.transform.tag == "circle" && transform.tag == "award")) {

			isFixed = true;
			// Award and enemy pieces reparent their parent object, so this script sits on a child
			// of the piece.
			transform.parent.SetParent (collision.transform);
			rb.bodyType = RigidbodyType2D.Static;
		} else if (collision.transform.tag == "circle" && transform.tag == "enemy") {
			isFixed = true;
			transform.parent.SetParent (collision.transform);
			rb.bodyType = RigidbodyType2D.Static;
			subTool.SetActive (true);
		} else if ((collision.transform.tag == "tool" || collision.transform.tag == "enemy") && (transform.tag == "enemy" || transform.tag == "tool") ) {
			isFixed = true;
			if (!isMuted)
			{
				SoundManager.instance.PlaySingle (hitOnEnemy);
			}

			Destroy (GameObject.Find("toolDummy"));

			LeanTween.pause (GameObject.Find("circle").gameObject);
			// After 0.2 s the hit object's parent dips to local y 0.9 and returns to 1, repeated
			// through setRepeat(5).
			LeanTween.delayedCall(collision.transform.parent.gameObject,0.2f,()=>
			{ 
				LeanTween.moveLocalY(collision.transform.parent.gameObject, 0.9f, 0.1f).setOnComplete(()=>
				{ 
					LeanTween.moveLocalY(collision.transform.parent.gameObject, 1f, 0.1f);
				});
			}).setOnCompleteOnStart(true).setRepeat(5);

			FindObjectOfType<BoardManager> ().FadeEndCircle ();
		

			GetComponent<Rigidbody2D> ().constraints = RigidbodyConstraints2D.FreezeRotation;
			// The x of the middle contact point picks the side the tool flies off toward.
			Vector3 pos = collision.contacts[collision.contacts.Length/2].point;
			// For example, a contact at x = 0.4 sends it toward (3, -16), x = -0.4 toward (-3,
			// -16), and exactly 0 straight down to (0, -16).
			if (pos.x > 0f)
			{
				LeanTween.move (gameObject, new Vector3 (3f, -16f, 0f), 1.2f).setDestroyOnComplete(true).
					setOnComplete (()=>{ 
						FindObjectOfType<BoardManager>().initializeDummyTool();
					});
			}
			else if (pos.x < 0f)
			{
				LeanTween.move (gameObject, new Vector3 (-3f, -16f, 0f), 1.2f).setDestroyOnComplete(true).
					setOnComplete (()=>{ 
					FindObjectOfType<BoardManager>().initializeDummyTool();
				});
			}
			else
			{
				LeanTween.move (gameObject, new Vector3 (0f, -16f, 0f), 1.2f).setDestroyOnComplete(true).
					setOnComplete (()=>{ 
						FindObjectOfType<BoardManager>().initializeDummyTool();	
				});
			}
			LeanTween.rotateAroundLocal (gameObject, Vector3.back, 180f, 0.1f);
			// Turning off the collider keeps the falling tool from hitting anything else on its
			// way out.
			gameObject.GetComponent<BoxCollider2D>().enabled = false;
			FindObjectOfType<BoardManager> ().OnKnifeHitFailure();

		}
		else if (collision.transform.tag == "award")
		{
			// A loose award is hit: this tool is moved back to (0, -0.5), pushed upward again and
			// the award is removed.
			transform.position = new Vector2 (0, -0.5f);
			GetComponent<Rigidbody2D>().AddForce(Vector2.up * 500);
			Destroy (collision.transform.gameObject);

			if (!isMuted)
			{
				FindObjectOfType<BoardManager> ().PlayAwardEffect ();
				FindObjectOfType<BoardManager> ().PlayCoinCollectEffect ();
			}

		}
	}

	public bool IsFixed()
	{
		return this.isFixed;
	}

}
