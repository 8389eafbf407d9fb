/*
 * Places this object on the target's x and y while keeping its own depth. It does this at Start
 * and for the first three Update frames, then stops following.
 */
using UnityEngine;

public class CoinSinkPositionFollower : MonoBehaviour
{
    public GameObject target;


    // Use this for initialization
    void Start()
    {
        Vector3 vect = new Vector3();
        vect = target.transform.position;
        vect.z = transform.position.z;
        transform.position = vect;
    }

    int times = 0;
  
    // Update is called once per frame
    void Update()
    {
        if (times < 3)
        {
            Vector3 vect = new Vector3();
            vect = target.transform.position;
            vect.z = transform.position.z;
            transform.position = vect;

            times++;
        }
    }
}
