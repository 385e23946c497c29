/*
 * When nothing is held, picks up an object on layer 7 that enters its trigger, parents it at this
 * object's origin with no rotation, and tells its item component it is in hand.
 */
using UnityEngine;

public class Inventory : MonoBehaviour
{
  public GameObject itemHeld;
  private InputController ic;
  
  
    void Start()
  {
    ic = FindObjectOfType<InputController>();
  }


  void Update()
  {
    
  }


  
  void pickUpItem()
  {
  }


  void OnTriggerEnter(Collider other)
  {
    Debug.Log(other);
    if (other.gameObject.layer == 7) //Item Layer
      if (itemHeld == null)
        {
          itemHeld = other.gameObject;
          itemHeld.transform.parent = this.transform;
          itemHeld.transform.localPosition = Vector3.zero;
          itemHeld.transform.localRotation = Quaternion.identity;
          itemHeld.GetComponent<AbstractItem>().UpdateVisualInHand(true);
        }
    


}
}
