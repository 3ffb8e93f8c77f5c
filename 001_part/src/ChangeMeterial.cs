/*
 * Applies one of six textures chosen by the saved "Coaster" preference to the assigned renderer.
 * Start loads all six textures from Resources by name, then immediately passes the stored integer
 * to ChangeMatColor. That method sets the same "_MainTex" texture on every material of
 * mainRenderer. mainRenderer must be assigned before Start runs.
 */
using UnityEngine;

public class ChangeMeterial : MonoBehaviour
{
    public Renderer mainRenderer;

    /// <summary>
    /// texture1 to texture6 match choices 1 to 6 in order, so a stored value of 3 selects the "Red"
    /// texture.
    /// </summary>
    private Texture texture1;

    private Texture texture2;

    private Texture texture3;

    private Texture texture4;

    private Texture texture5;

    private Texture texture6;

    private void Start()
    {
        this.texture1 = Resources.Load("Aqua") as Texture2D;
        this.texture2 = Resources.Load("Purple") as Texture2D;
        this.texture3 = Resources.Load("Red") as Texture2D;
        this.texture4 = Resources.Load("pink") as Texture2D;
        this.texture5 = Resources.Load("white") as Texture2D;
        this.texture6 = Resources.Load("yallow") as Texture2D;
        // PlayerPrefs.GetInt returns 0 when "Coaster" was never saved, and 0 matches no branch, so
        // the materials keep their textures.
        this.ChangeMatColor(PlayerPrefs.GetInt("Coaster"));
    }

    /// <summary>
    /// Any index outside 1 to 6 leaves every material unchanged. A texture whose load failed is
    /// passed as null.
    /// </summary>
    private void ChangeMatColor(int index)
    {
        foreach (Material current in 
            this.mainRenderer.materials
            )
        {
            if (index == 1)
            {
                current.SetTexture("_MainTex", this.texture1);
            }
            else
            {
                if (index == 2)
                {
                    current.SetTexture("_MainTex", this.texture2);
                }
                else
                {
                    if (index == 3)
                    {
                        current.SetTexture("_MainTex", this.texture3);
                    }
                    else
                    {
                        if (index == 4)
                        {
                            current.SetTexture("_MainTex", this.texture4);
                        }
                        else
                        {
                            if (index == 5)
                            {
                                current.SetTexture("_MainTex", this.texture5);
                            }
                            else
                            {
                                if (index == 6)
                                {
                                    current.SetTexture("_MainTex", this.texture6);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
