/*
 * Animation event handlers that spawn unparented copies of the nailer or shotgun shell, activate
 * them and push them with an impulse.
 */
using UnityEngine;

public class GunShellAnimatorEvent : MonoBehaviour
{
    public GameObject nailerShell;
    public GameObject shotgunShell;

    void NailerShell()
    {
        Vector3 nailerForce = Vector3.zero;
        InstantiateAndGiveForce(nailerShell, nailerForce);
    }

    void ShotgunShell()
    {
        // The shotgun shell gets a forward impulse of random size between 1.5 and 3 plus a spin;
        // the nailer shell gets none.
        Vector3 shotgunForce = transform.forward * Random.Range(1.5f, 3f);
        Rigidbody rb = InstantiateAndGiveForce(shotgunShell, shotgunForce);
        rb.AddTorque(Vector3.forward, ForceMode.Impulse);
    }

    Rigidbody InstantiateAndGiveForce(GameObject obj, Vector3 force)
    {
        GameObject newShell = Instantiate(obj, null);
        // Both shell types spawn at the position of shotgunShell's parent, so that object needs a
        // parent.
        newShell.transform.position = shotgunShell.transform.parent.position;
        newShell.SetActive(true);
        Rigidbody rb = newShell.GetComponent<Rigidbody>();
        rb.AddForce(force, ForceMode.Impulse);

        return rb;
    }
}
