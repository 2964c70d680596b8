using UnityEngine;

public class MakeCharacterIdle : MonoBehaviour
{
    //Another test mb
    Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        // Waves after one second and then every ten seconds.
        InvokeRepeating("DoWave", 1.0f, 10.0f);
    }

    // Update is called once per frame
    void Update()
    {
        // Set every frame to hold the animator in its idle grounded state.
        anim.SetBool("Grounded", true);
        anim.SetFloat("MoveSpeed", 0);
    }

    private void DoWave()
    {
        anim.SetTrigger("Wave");
    }
}
