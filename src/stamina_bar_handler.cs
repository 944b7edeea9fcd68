/*
 * Drives a bar mesh from the public amount value: while switched on, each frame stretches the
 * target mesh vertically in proportion to amount and tints its material from red through grey to
 * blue.
 */
using UnityEngine;

public class stamina_bar_handler : MonoBehaviour
{
    public GameObject target_mesh;
    private Material mat;
    private bool on = false;
    private Vector3 original_scale;
    public float y_scale = 1.41f;

    public float amount = 2;
    private Color goodColor = new Color(88f / 255f, 130f / 255f, 255f / 255f);
    private Color neutralColor = Color.grey;
    private Color badColor = new Color(195f / 255f, 28f / 255f, 28f / 255f);

    void Start()
    {
        // Start must run before update_bar, which reads mat and original_scale.
        mat = target_mesh.renderer.material;

        original_scale = gameObject.transform.localScale;
    }

    void Update()
    {
        if (on) update_bar();
    }

    void update_bar()
    {
        // Height is amount/2 of the recorded Y scale times y_scale, so amount 2 gives 1.41 times
        // it and amount 1.1 about 0.78.
        target_mesh.transform.localScale = new Vector3(original_scale.x, amount * original_scale.y / 2 * y_scale, original_scale.z);

        Color stat_color = neutralColor;


        if (amount > 1)
        {
            // From 0.7 to 1 the colour stays grey; amount 1.1 blends 55% toward the good colour.
            stat_color = Color.Lerp(neutralColor, goodColor, amount / 2);

        }
        else if (amount < 0.7f)
        {
            // Runs from bad at 0 to neutral at 0.7, so 0.35 gives halfway.
            stat_color = Color.Lerp(badColor, neutralColor, amount / 0.7f);
        }
        else if (amount < 0.3f)
        {
            stat_color = badColor;
        }

        setColor(stat_color);
    }

    public void turn_on()
    {
        // Each call restarts the bar just above the grey band.
        amount = 1.1f;
        on = true;
    }

    public void turn_off()
    {
        on = false;
    }

    void setColor(Color color)
    {
        mat.SetColor("_Color", color);
    }

}
