/*
 * Counts overlaps with layer-8 trigger colliders and reports 1 while any remain and 0 once the
 * last one leaves. It starts as if one overlap already exists.
 */
using UnityEngine;

public class roverPathCheckInverse : MonoBehaviour
{
	public int colliding;
	public int numColliding;

	public virtual void  Start() {
		
		colliding = 1;
		numColliding = 1;
		
	}

	public virtual void  OnTriggerEnter ( Collider  other  ){
	if (other.gameObject.layer == 8) { // pathCheck
			colliding = 1;
			numColliding ++;
		}
	}

	public virtual void  OnTriggerExit ( Collider  other  ){	
		if (other.gameObject.layer == 8) { // pathCheck
			colliding = numColliding > 1 ? 1 : 0;
			numColliding --;
			if (numColliding < 0) {
				numColliding = 0;
			}
		}
	}
	
	public virtual int  IsColliding (){
		return colliding;
	}
}
