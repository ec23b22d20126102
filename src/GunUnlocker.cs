/*
 * In Awake, picks a color from Config's unlock value. It writes that color to the shared gun and
 * hand materials and to each listed GunAnimation's glow and shell colors. A value with no matching
 * case leaves everything unchanged.
 */
using UnityEngine;

public class GunUnlocker : MonoBehaviour {

    [SerializeField]
    Material gunShellSharedMaterial;

    [SerializeField]
    Material gunGlowSharedMaterial;

    [SerializeField]
    Material gunHandleOutlineSharedMaterial;

    [SerializeField]
    GunAnimation[] gunAnimations;

    [SerializeField]
    Material handSharedMaterial;

    // colors for each belreto type

    Color regular = new Color(1.0f, 0.6f, 0.0f, 1.0f);
    Color cheese = new Color(1.0f, 0.6f, 0.0f, 1f);
    Color paprika = new Color(0f, 1.0f, 0, 1f);
    Color pepper = new Color(1.0f, 0, 0, 1f);
    Color cool = new Color(0, 0.7f, 1f, 1);

    void Awake()
    {
        switch (Config.DoritosUnlock)
        {
            case Config.DORITOSUNLOCK.REGULAR:
                ApplyColor(regular);
                break;
            case Config.DORITOSUNLOCK.CHEESE:
                ApplyColor(cheese);
                break;

            case Config.DORITOSUNLOCK.PAPRIKA:
                ApplyColor(paprika);
                break;
            case Config.DORITOSUNLOCK.PEPPER:
                ApplyColor(pepper);
                break;
            case Config.DORITOSUNLOCK.COOL:
                ApplyColor(cool);
                break;
        }

    }
    // Use this for initialization
    void Start () {
	
	}

    void ApplyColor(Color c)
    {
        // These are material assets, so every renderer that uses them changes color, not only this
        // object's renderers.
        gunShellSharedMaterial.color = c;
        gunGlowSharedMaterial.color = c;
        gunHandleOutlineSharedMaterial.color = c;
        handSharedMaterial.color = c;
        foreach (GunAnimation anim in gunAnimations)
        {
            // Setting ShellColor in Awake means Charge recolours the shells to the unlock color
            // from the first shot onward.
            anim.glowColor = c;
            anim.ShellColor = c;
        }
    }

	
}
