/*
 * Moves a selectable unit toward the point where the right mouse button hits a horizontal plane
 * through the unit. Start gives each unit a number from a shared counter in UnitManager, clicking
 * the unit stores that number as the current unit, and only the current unit takes move orders.
 */
using UnityEngine;

[System.Serializable]
public class CarMove : MonoBehaviour {

    public float speed = 5;
    private Vector3 targetPosition;
    private CharacterController character;
    public float SnapTo = 0.5f;
    public int uNumber;

    public virtual void Start() {
        character = GetComponent(typeof(CharacterController)) as CharacterController;
        targetPosition = transform.position;

        // Each Start takes the next counter value, so units are numbered in the order their Start
        // runs.
        UnitManager.numRovers++;
        uNumber = UnitManager.numRovers;
    }

    public virtual void Update() {
        Vector3 direction = targetPosition;

        if(Input.GetKeyDown(KeyCode.Mouse1) && UnitManager.CurrentUnit == uNumber){
            // The plane passes through the unit's own height, so the clicked target keeps the
            // unit's y.
            Plane groundPlane = new Plane(Vector3.up, transform.position);
            Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            
            float rayDistance = 0;
            if(groundPlane.Raycast(mouseRay, out rayDistance)) {
                targetPosition = mouseRay.GetPoint(rayDistance);  
                direction = targetPosition - transform.position;
                direction.y = 0;
                transform.rotation = Quaternion.LookRotation(direction);

                CharacterState animationState = CharacterState.walk;
            }
        }

        // Each frame moves at most speed times deltaTime; at speed 5 and 60 fps that is about
        // 0.083 units. Within SnapTo, the unit jumps onto the target.
        if(Vector3.Distance(character.transform.position, targetPosition) >= SnapTo) {
            character.transform.position = Vector3.MoveTowards(character.transform.position, targetPosition, Time.deltaTime * speed); ;
        } else if(Vector3.Distance(character.transform.position, targetPosition) < SnapTo) {
            character.transform.position = targetPosition;
        }
    }

    public virtual void OnTriggerEnter(Collider other) {
        // A negative distance moves away from the target, so the new target lies 0.1 behind the
        // unit. Since 0.1 is below the default SnapTo of 0.5, the next Update snaps there and
        // stops.
        targetPosition = Vector3.MoveTowards(character.transform.position, targetPosition, -0.1f);
    }

    public virtual void OnMouseDown() {
        UnitManager.CurrentUnit = uNumber;
        UnitManager.uType = 3;
    }

    public virtual int GetID() {
        return uNumber;
    }
}
