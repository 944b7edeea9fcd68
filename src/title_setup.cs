/*
 * Puts a gold matcap texture on the shared title scale material, then builds the creature on this
 * object.
 */
using UnityEngine;

public class title_setup : MonoBehaviour
{
    public Spline title_spline;
    private creature title_creature;
    void Start()
    {
        Material scaleMat = bn_engine.get_mat_holder_material("mat_scale_title");


        Texture2D amt = bn_engine.get_texture_library_texture("gold_1");
        scaleMat.SetTexture("_MatCap_Additive", amt);

        setup_title_spline();

    }

    void Update()
    {

    }

    public void setup_title_spline()
    {
        // Needs a creature component on this object, and create() must run before its spline is
        // used.
        title_creature = this.gameObject.GetComponent<creature>();
        title_creature.create();

        // Resets the spline to this object's local origin and orientation.
        title_creature.spline.gameObject.transform.localPosition = Vector3.zero;
        title_creature.spline.gameObject.transform.localEulerAngles = Vector3.zero;
        Debug.Log("title spline created");

    }

    public void set_texture_on_mat(Material m, Texture2D t)
    {
        // A null or destroyed material tests false, so nothing is set.
        if (m)
        {
            m.SetTexture("_MatCap_Additive", t);
        }
    }
}
