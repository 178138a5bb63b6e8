/*
 * Draws a runtime tweak panel for the scene's look: skybox choice, water bump and fresnel
 * textures, wave scale, shininess, and one shared RGBA slider set that edits the fog, the light or
 * the water specular color. Opening the panel looks up a MaterialLightColor and a Water object and
 * caches their light and material. Those cached objects are read on every later pass, so the panel
 * has to be opened before any option is used. The three Update buttons choose which target the
 * sliders feed, and each OnGUI pass then writes the slider values into that target.
 */
using System;
using UnityEngine;

public class EnviroPimper:MonoBehaviour
{
    private bool m_ShowOptions;
    public Camera _GuiCamera;
    public Skybox _SkyboxComponent;
    public Material[] _Skyboxes;
    public Texture[] _Bumps;
    public Texture[] _Fresnels;
    /// <summary>
    /// Shared slider values, loaded from whichever target was picked last and written back to it
    /// while its flag is set.
    /// </summary>
    private float m_fRed;
    private float m_fGreen;
    private float m_fBlue;
    private float m_fAlpha;
    private bool m_UpdateFog;
    private bool m_UpdateLight;
    private bool m_UpdateSpec;
    /// <summary>
    /// Scale for every rectangle, worked out from the screen width in Start; a 2048-pixel-wide
    /// screen gives 2 and doubles each size and offset.
    /// </summary>
    private float m_fSize = 1f;
    private MaterialLightColor m_MLC;
    private Material m_WaterMaterial;

    private void OnGUI()
    {
        if (GUI.Button(new Rect(8f * this.m_fSize, 8f * this.m_fSize, 96f * this.m_fSize, 32f * this.m_fSize), "Tweaks :)"))
        {
            if (this.m_ShowOptions)
            {
                this.m_ShowOptions = false;
            }
            else
            {
                this.m_ShowOptions = true;
                // Looked up only when the panel opens, so objects created later are not seen until
                // it is closed and opened again.
                this.m_MLC = (MaterialLightColor) UnityEngine.Object.FindObjectOfType(typeof(MaterialLightColor));
                Water water = (Water) UnityEngine.Object.FindObjectOfType(typeof(Water));
                this.m_WaterMaterial = water.renderer.material;
            }
        }
        if (this.m_ShowOptions)
        {
            for (int i = 0; i < this._Skyboxes.Length; i++)
            {
                // Skybox buttons are stacked in the left column, 64 units apart, starting at y =
                // 64.
                if (GUI.Button(new Rect(8f * this.m_fSize, (64 + (i * 64)) * this.m_fSize, 160f * this.m_fSize, 40f * this.m_fSize), this._Skyboxes[i].name))
                {
                    this._SkyboxComponent.material = this._Skyboxes[i];
                }
            }
            for (int i = 0; i < this._Bumps.Length; i++)
            {
                if (GUI.Button(new Rect(856f * this.m_fSize, (64 + (i * 64)) * this.m_fSize, 160f * this.m_fSize, 40f * this.m_fSize), this._Bumps[i].name))
                {
                    this.m_WaterMaterial.SetTexture("_BumpMap", this._Bumps[i]);
                }
            }
            for (int i = 0; i < this._Fresnels.Length; i++)
            {
                // Fresnel buttons continue in the right column under the bump buttons, after a
                // one-row gap; with 2 bumps the first fresnel button sits at y = 64 + 3·64 = 256.
                if (GUI.Button(new Rect(856f * this.m_fSize, (64 + ((this._Bumps.Length + 1) + i) * 64) * this.m_fSize, 160f * this.m_fSize, 40f * this.m_fSize), this._Fresnels[i].name))
                {
                    this.m_WaterMaterial.SetTexture("_Fresnel", this._Fresnels[i]);
                }
            }
            GUI.Box(new Rect(200f * this.m_fSize, 8f * this.m_fSize, 256f * this.m_fSize, 32f * this.m_fSize), "Universal Color Slider (UCS)");
            GUI.Box(new Rect(200f * this.m_fSize, 64f * this.m_fSize, 96f * this.m_fSize, 32f * this.m_fSize), "R: " + ((int) (255f * this.m_fRed)).ToString());
            this.m_fRed = GUI.HorizontalSlider(new Rect(320f * this.m_fSize, 72f * this.m_fSize, 500f * this.m_fSize, 32f * this.m_fSize), this.m_fRed, 0f, 1f);
            GUI.Box(new Rect(200f * this.m_fSize, 128f * this.m_fSize, 96f * this.m_fSize, 32f * this.m_fSize), "G: " + ((int) (255f * this.m_fGreen)).ToString());
            this.m_fGreen = GUI.HorizontalSlider(new Rect(320f * this.m_fSize, 136f * this.m_fSize, 500f * this.m_fSize, 32f * this.m_fSize), this.m_fGreen, 0f, 1f);
            GUI.Box(new Rect(200f * this.m_fSize, 192f * this.m_fSize, 96f * this.m_fSize, 32f * this.m_fSize), "B: " + ((int) (255f * this.m_fBlue)).ToString());
            this.m_fBlue = GUI.HorizontalSlider(new Rect(320f * this.m_fSize, 200f * this.m_fSize, 500f * this.m_fSize, 32f * this.m_fSize), this.m_fBlue, 0f, 1f);
            // The alpha label shows the raw value rather than a 0–255 figure, because the slider
            // only runs from 0 to 0.02.
            GUI.Box(new Rect(200f * this.m_fSize, 256f * this.m_fSize, 96f * this.m_fSize, 32f * this.m_fSize), "A: " + this.m_fAlpha);
            this.m_fAlpha = GUI.HorizontalSlider(new Rect(320f * this.m_fSize, 264f * this.m_fSize, 500f * this.m_fSize, 32f * this.m_fSize), this.m_fAlpha, 0f, 0.02f);
            GUI.Box(new Rect(200f * this.m_fSize, 448f * this.m_fSize, 96f * this.m_fSize, 32f * this.m_fSize), "Wave scale");
            // Reads the current wave scale and writes the slider result straight back into the
            // material on each pass, within 0.02 to 0.15.
            this.m_WaterMaterial.SetFloat("_WaveScale", GUI.HorizontalSlider(new Rect(320f * this.m_fSize, 456f * this.m_fSize, 500f * this.m_fSize, 32f * this.m_fSize), this.m_WaterMaterial.GetFloat("_WaveScale"), 0.02f, 0.15f));
            GUI.Box(new Rect(200f * this.m_fSize, 500f * this.m_fSize, 96f * this.m_fSize, 32f * this.m_fSize), "Shininess");
            this.m_WaterMaterial.SetFloat("_Shininess", GUI.HorizontalSlider(new Rect(320f * this.m_fSize, 508f * this.m_fSize, 500f * this.m_fSize, 32f * this.m_fSize), this.m_WaterMaterial.GetFloat("_Shininess"), 0f, 90f));
            if (GUI.Button(new Rect(200f * this.m_fSize, 320f * this.m_fSize, 192f * this.m_fSize, 32f * this.m_fSize), "Update FOG color"))
            {
                // Loads the current fog into the sliders; m_fAlpha carries the fog density and is
                // also used as the alpha of the fog color.
                this.m_fRed = RenderSettings.fogColor.r;
                this.m_fGreen = RenderSettings.fogColor.g;
                this.m_fBlue = RenderSettings.fogColor.b;
                this.m_fAlpha = RenderSettings.fogDensity;
                this.m_UpdateFog = true;
                this.m_UpdateLight = false;
                this.m_UpdateSpec = false;
            }
            if (GUI.Button(new Rect(400f * this.m_fSize, 320f * this.m_fSize, 192f * this.m_fSize, 32f * this.m_fSize), "Update LIGHT color"))
            {
                // m_fAlpha is left as it is, since the light color is always written with alpha 1.
                this.m_fRed = this.m_MLC.TheLight.color.r;
                this.m_fGreen = this.m_MLC.TheLight.color.g;
                this.m_fBlue = this.m_MLC.TheLight.color.b;
                this.m_UpdateFog = false;
                this.m_UpdateLight = true;
                this.m_UpdateSpec = false;
            }
            if (GUI.Button(new Rect(600f * this.m_fSize, 320f * this.m_fSize, 192f * this.m_fSize, 32f * this.m_fSize), "Update SPEC color"))
            {
                // Looks up the water material again before reading its specular color, and logs
                // whether the material has that property.
                Water water = (Water) UnityEngine.Object.FindObjectOfType(typeof(Water));
                this.m_WaterMaterial = water.renderer.material;
                if (this.m_WaterMaterial.HasProperty("_WaterSpecularColor"))
                {
                    print("Has SPEC");
                }
                else
                {
                    print("NO SPEC :(");
                }
                this.m_fRed = this.m_WaterMaterial.GetColor("_WaterSpecularColor").r;
                this.m_fGreen = this.m_WaterMaterial.GetColor("_WaterSpecularColor").g;
                this.m_fBlue = this.m_WaterMaterial.GetColor("_WaterSpecularColor").b;
                this.m_fAlpha = this.m_WaterMaterial.GetColor("_WaterSpecularColor").a;
                this.m_UpdateFog = false;
                this.m_UpdateLight = false;
                this.m_UpdateSpec = true;
            }
            if (this.m_UpdateFog)
            {
                // The fog color and the fog density are both taken from m_fAlpha.
                RenderSettings.fogColor = new Color(this.m_fRed, this.m_fGreen, this.m_fBlue, this.m_fAlpha);
                RenderSettings.fogDensity = this.m_fAlpha;
                // The Enable fog button is only shown while fog is switched off.
                if (!RenderSettings.fog && GUI.Button(new Rect(200f * this.m_fSize, 360f * this.m_fSize, 256f * this.m_fSize, 32f * this.m_fSize), "Enable fog"))
                {
                    RenderSettings.fog = true;
                }
            }
            if (this.m_UpdateLight)
            {
                this.m_MLC.TheLight.color = new Color(this.m_fRed, this.m_fGreen, this.m_fBlue, 1f);
            }
            if (this.m_UpdateSpec)
            {
                // The alpha loaded from the material is ignored here; the specular color is
                // written back with alpha 1.
                this.m_WaterMaterial.SetColor("_WaterSpecularColor", new Color(this.m_fRed, this.m_fGreen, this.m_fBlue, 1f));
            }
            // Builds a read-out of the current fog, light, skybox, textures, wave scale, specular
            // color and shininess, with each color channel shown as 0–255.
            string text = string.Concat(new object[] { "Fog color: ", ((int) (255f * RenderSettings.fogColor.r)).ToString(), ", ", ((int) (255f * RenderSettings.fogColor.g)).ToString(), ", ", ((int) (255f * RenderSettings.fogColor.b)).ToString(), "\nFog intensity: ", RenderSettings.fogDensity, "\nLight color: ", ((int) (255f * this.m_MLC.TheLight.color.r)).ToString(), ", ", ((int) (255f * this.m_MLC.TheLight.color.g)).ToString(), ", ", ((int) (255f * this.m_MLC.TheLight.color.b)).ToString(), "\n", this._SkyboxComponent.material.name, "\n", this.m_WaterMaterial.GetTexture("_BumpMap").name, "\n", this.m_WaterMaterial.GetTexture("_Fresnel").name, "\nWave scale: ", this.m_WaterMaterial.GetFloat("_WaveScale").ToString(), "\nSpec color: ", ((int) (255f * this.m_WaterMaterial.GetColor("_WaterSpecularColor").r)).ToString(), ", ", ((int) (255f * this.m_WaterMaterial.GetColor("_WaterSpecularColor").g)).ToString(), ", ", ((int) (255f * this.m_WaterMaterial.GetColor("_WaterSpecularColor").b)).ToString(), ", ", ((int) (255f * this.m_WaterMaterial.GetColor("_WaterSpecularColor").a)).ToString(), "\nShininess: ", this.m_WaterMaterial.GetFloat("_Shininess").ToString() });
            // Placed just below the last skybox button.
            GUI.Box(new Rect(8f * this.m_fSize, (64 + (64 * this._Skyboxes.Length)) * this.m_fSize, 224f * this.m_fSize, 160f * this.m_fSize), text);
            GUI.Box(new Rect(512f * this.m_fSize, 8f * this.m_fSize, 256f * this.m_fSize, 32f * this.m_fSize), string.Empty);
            // The toggle sits on top of the empty box drawn above and turns the GUI camera on or
            // off.
            this._GuiCamera.enabled = GUI.Toggle(new Rect(512f * this.m_fSize, 8f * this.m_fSize, 256f * this.m_fSize, 32f * this.m_fSize), this._GuiCamera.enabled, "Show/hide fvcking GUI");
        }
    }

    private void Start()
    {
        // Sizes are laid out for a 1024-wide screen and scaled from there; the flags start cleared
        // so that no target changes until an Update button is pressed.
        this.m_fSize = Screen.width / 1024f;
        this.m_UpdateSpec = false;
        this.m_UpdateFog = false;
        this.m_UpdateLight = false;
    }
}
