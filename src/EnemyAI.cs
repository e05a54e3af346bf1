using UnityEngine;

public class EnemyAI : MonoBehaviour {

	public DecisionTree root;
	public Transform target;

	private Rigidbody2D Enemy;

	private Animator myAnimator;

	private bool LookRight;

	public bool set;

	private float speed = 1f;



	void Start () {
		root = new DecisionTree (); // this is the main root
		// Needs an object named "Player" when Start runs, since Find returns null otherwise.
		target = GameObject.Find ("Player").transform; //find the player by its name
		myAnimator = GetComponent<Animator>(); //get particular instance fo animator
		Enemy = GetComponent<Rigidbody2D>(); //allows to move enemy directly
	}


	void Update () {
		// Rebuilt every frame because setLeft and setRight attach only the side the decisions
		// currently choose. root is reused, so an old child stays until it is overwritten.
		BuildDecisionTree ();
		root.search (root); //search through the whole tree(entire breadth)
	}

	public bool inAttackRange() {
		// Within 1.25 units the enemy takes the attack-or-run branch.
		if(Vector3.Distance(transform.position, target.position) < 1.25f) {
			myAnimator.SetBool ("speed", false);
			return true;
		} else 
			myAnimator.SetBool ("block", false);
			myAnimator.SetBool ("attack", false);
			return false;
	}

		
	public bool isPlayerAttacking() {
		// True only in the frame Space is pressed within 5 units. Through branch0 that leads to
		// run, and to attack otherwise.
		if(Input.GetKeyDown(KeyCode.Space)&& (Vector3.Distance(transform.position, target.position) < 5)){
			return true;
		}
		else {
			return false;
	}

}
	public void attack() {
		myAnimator.SetBool ("attack", true);
		Enemy.velocity = Vector2.zero;
	}

	public void run() {
		// The integer overload excludes 3, so the result is 0, 1 or 2. 0 does nothing, 1 blocks
		// and 2 jumps back.
		float randomAction = Random.Range (0, 3);
		Debug.Log (randomAction);
		if (randomAction == 1) {
			myAnimator.SetBool ("block", true);
			Enemy.velocity = Vector2.zero;
			Debug.Log ("block");
		} if (randomAction == 2) {
			// The push is always toward negative x, whichever side the player is on.
			Enemy.AddForce(new Vector2(-50,500)); //jump back away from player
	}
	}
	public void moveToPlayer() {
		myAnimator.SetBool ("speed", true);
		transform.position = Vector2.MoveTowards(transform.position, target.position,//method
			speed * Time.deltaTime);//duration
		
		if (target.transform.position.x <= transform.position.x) {
			transform.rotation = new Quaternion(0, 1, 0, 0);
		} else if (target.transform.position.x >= transform.position.x) {
			transform.rotation = new Quaternion (0, 0, 0, 1);
		}
	}




	public void BuildDecisionTree() {
		DecisionTree action0 = new DecisionTree (); //holds the action of running away
		action0.setAction (run);

		DecisionTree action1 = new DecisionTree (); //holds the action of moving to player
		action1.setAction(moveToPlayer); 

		DecisionTree action2 = new DecisionTree (); //holds the action of attacking player
		action2.setAction (attack);  


		DecisionTree branch0 = new DecisionTree ();
		branch0.setDecision (isPlayerAttacking);//accesses the decision method
		branch0.setLeft (action0); //left path is to run away
		branch0.setRight (action2);//right path is to attack player

		root.setDecision (inAttackRange);//assigns the decision method(inAttackRange) to the root
		root.setLeft (branch0);//left path leads to the attack-or-run decision
		root.setRight (action1);//right path is to approach player

	}
}
