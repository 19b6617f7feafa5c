/*
 * Swaps a renderer's main texture between its original colour texture and grey variants loaded
 * from Resources. Initialise records the current main texture as Tex_Colour and fills both grey
 * fields by that texture's name; the Set methods then assign one of the three to the material.
 * Only SetTextureAtGrey calls Initialise, so the other setters use whatever the fields already
 * hold.
 */
using UnityEngine;

public class TextureConvertGrayscale : MonoBehaviour 
{
	public Texture2D Tex_Grey;
	public Texture2D Tex_Grey_Invert;

	public Texture2D Tex_Colour;
	
	public bool SetGreyAtStart = false;
	public bool SetGreyInvAtStart = false;
	
	private bool Initialised;

	public void Initialise()
	{
		// Guards against repeat calls, which would overwrite Tex_Colour with a grey texture
		// already on the material.
		if (Initialised)
			return;

		Initialised = true;

		Renderer targetRenderer = GetTargetRenderer();
		if (targetRenderer)
		{
			Tex_Colour = targetRenderer.material.mainTexture as Texture2D;
			Texture2D greyCopy = Instantiate<Texture2D>(targetRenderer.material.mainTexture as Texture2D);
			Texture2D invertCopy = Instantiate<Texture2D>(targetRenderer.material.mainTexture as Texture2D);
			MakeGrayscale(greyCopy);
			MakeInvertGrayscale(invertCopy);
		}
	}

	private Renderer GetTargetRenderer()
	{
		if (GetComponent<Renderer>())
			return GetComponent<Renderer>();
		if (GetComponent<MeshRenderer>())
			return GetComponent<MeshRenderer>();
		if (GetComponent<SkinnedMeshRenderer>())
			return GetComponent<SkinnedMeshRenderer>();
		return null;
	}

	private void MakeGrayscale(Texture2D tex)
	{
		string textureName = Tex_Colour.name;
		// Looks up a texture with the colour texture's name under that folder; the field is null
		// if none exists.
		Tex_Grey = Resources.Load<Texture2D>("MainCharItemsTexturesGrey/" + textureName);
	}

	private void MakeInvertGrayscale(Texture2D tex)
	{
		string textureName = Tex_Colour.name;
		Tex_Grey_Invert = Resources.Load<Texture2D>("MainCharItemsTexturesGrey/" + textureName);
	}

	public void SetColourTexture()
	{
		Renderer targetRenderer = GetTargetRenderer();
		if (targetRenderer)
		{
			targetRenderer.material.mainTexture = Tex_Colour;
		}
	}

	public void SetTextureAtGrey()
	{
		Initialise();
		SetGreyTexture();
	}

	public void SetGreyTexture()
	{
		Renderer targetRenderer = GetTargetRenderer();
		if (targetRenderer)
		{
			targetRenderer.material.mainTexture = Tex_Grey;
			targetRenderer.material.SetTexture("_DetailAlbedoMap", null);
		}
	}

	public void SetGreyInvertTexture()
	{
		Renderer targetRenderer = GetTargetRenderer();
		if (targetRenderer)
		{
			targetRenderer.material.mainTexture = Tex_Grey_Invert;
		}
	}
}
