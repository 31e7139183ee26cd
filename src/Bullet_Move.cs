/*
 * Moves a bullet forward along its own axis at 30 units per second and destroys it after a
 * lifetime chosen by BulletType. On hitting anything except an object named mixamorig:Head, it
 * sends Hit and Alert to the target and removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bullet_Move : MonoBehaviour {
    public enum BulletType
    {
        PistolBullet,
        RifleBullet,
        SMGBullet,
        MachineGunBullet

    }
    public BulletType BT;

    /// <summary>
    /// Seconds before self-destruct. For example, RifleBullet gets 0.3 s, which is about 9 units of
    /// travel at 30 units per second.
    /// </summary>
    float B_Life;
    void Start () {

        switch (BT)
        {
            case BulletType.PistolBullet:
            B_Life = 0.25f;
                break;
            case BulletType.RifleBullet:
                B_Life = 0.3f;
                break;
            case BulletType.SMGBullet:
                B_Life = 0.25f;

                break;
            case BulletType.MachineGunBullet:
                B_Life = 0.3f;

                break;



        }
        
        StartCoroutine(Destroy_Bullet());
    }
	
	// Update is called once per frame
	void Update () {
        transform.Translate(Vector3.forward * Time.deltaTime * 30f);
	}
    IEnumerator Destroy_Bullet()
    {
        yield return new WaitForSeconds(B_Life);
        Destroy(gameObject);

    }
    private void OnCollisionEnter(Collision Col_Obj)
    {
       
        if (Col_Obj.gameObject.name != "mixamorig:Head")
        {
            // Hits on an enemy whose Death_Chk is set return early, so the bullet is not destroyed
            // and keeps flying.
            if (Col_Obj.gameObject.GetComponent<Enemy_Behaviour>() && Col_Obj.gameObject.GetComponent<Enemy_Behaviour>().Death_Chk)
                return;
            // DontRequireReceiver lets walls and props without these handlers take the message
            // without an error.
            Col_Obj.gameObject.SendMessage("Hit", SendMessageOptions.DontRequireReceiver);
            Col_Obj.gameObject.SendMessage("Alert", SendMessageOptions.DontRequireReceiver);
            Destroy(gameObject);
        }

    }
}
