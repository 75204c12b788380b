/*
 * Swaps the unit's renderer material between a neutral one and the owner's selected one, and then
 * colours every material slot with the owner's textures.
 */
using UnityEngine;

public class UnitShader : MonoBehaviour {
	[SerializeField]
	Material noneSelect;
	[SerializeField]
	Material playerOneSelectedMaterial, playerTwoSelectedMaterial;
	[Space]

	[SerializeField]
	Material playerOneDissolveMaterial;
	[SerializeField]
	Material playerTwoDissolveMaterial;
	[Space]
	[SerializeField]
	Texture[] UVMapColor1, UVMapColor2;

	#region Shaders

	public void SetNormalShader(){
		// SetUp runs after each swap so the owner's texture is set again on the new material.
		this.GetComponent<Renderer> ().material = noneSelect;
		SetUp ();
	}

	public void SetClickShader(){
		if (this.GetComponent<UnitClass> ().owner == PlayerState.Player1)
			this.GetComponent<Renderer> ().material = playerOneSelectedMaterial;
		else
			this.GetComponent<Renderer> ().material = playerTwoSelectedMaterial;
		SetUp ();
	}
	public void SetDissolveShader(){

	}
	#endregion Shaders
	/// <summary>
	/// Sets up shadermat.
	/// </summary>
	public void SetUp(){
		// Textures go to the material slots in order and cycle through the owner's array: 3 slots
		// with 2 textures get textures 0, 1, 0. An empty array or an owner other than Player1 or
		// Player2 sets nothing.
		int i = 0;
		if (this.GetComponent<UnitClass> ().owner == PlayerState.Player1) {
			foreach (var item in this.GetComponent<Renderer>().materials) {
				if (UVMapColor1.Length > 0) {
					item.SetTexture ("_MainTex", UVMapColor1[i]);
				}
				i++;
				if (i >= UVMapColor1.Length) i = 0;
			}
		}
		if (this.GetComponent<UnitClass> ().owner == PlayerState.Player2) {
			foreach (var item in this.GetComponent<Renderer>().materials) {
				if (UVMapColor2.Length > 0) {
					item.SetTexture ("_MainTex", UVMapColor2[i]);
				}
				i++;
				if (i >= UVMapColor2.Length) i = 0;
			}
		}
	}
}
