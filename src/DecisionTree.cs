/*
 * Binary decision node: search runs the action at a node with no children, otherwise follows the
 * left child when the decision returns true and the right child when false.
 */
using UnityEngine;

public class DecisionTree {

	public Decision decision;
	public Action action;
	public DecisionTree rightLeaf;
	public DecisionTree leftLeaf;

	//BOOLEAN FUNCTION
	public delegate bool Decision();
	//VOID FUNCTION
	public delegate void Action();


	public DecisionTree() { //constructor
		rightLeaf = null; //root doesnt have any leaves
		leftLeaf = null;
	}

	public void setDecision(Decision d) {
		decision = d;
	}
	public void setAction(Action a) {
		// += chains delegates, so calling setAction twice runs both actions.
		action += a;
	}

	public void setLeft(DecisionTree node) {

		if (decision()) {
			leftLeaf = node;
		}
	}
	public void setRight(DecisionTree node) {
		if (!decision()) {
			rightLeaf = node;
		}
	}

	public bool isLeaf(DecisionTree node) {
		if (rightLeaf == null && leftLeaf == null) {
			return true;
		} else 
			return false;

	}

	public void search(DecisionTree node) {
		if (isLeaf(node)){  
			node.action();								
		} else if (!node.decision()) { 					
			rightLeaf.search(node.rightLeaf);			

		} else if (node.decision()) { 						
				leftLeaf.search(node.leftLeaf);

			}  
	}

}
