/*
 * Recolors the player's equipment pieces that are currently active, using the color of a UI Image
 * on the same GameObject, each time ChangeColor is called. Inspector flags pick one equipment slot
 * and one channel. One channel is emission, scaled by a fixed factor; the other is base color,
 * applied after a greyscale step on each piece. Each call first sends MakeDifference to the static
 * inventory object. It then reaches the player through Inventory.MyItemInventory and reads that
 * player's MainCharacterSetupEquipment arrays. No state is kept between calls apart from the
 * serialized flags and the multiplier.
 */
using UnityEngine;

/// <summary>
/// Must sit on a GameObject that also has a UI Image. The color applied is read from that Image
/// again on every write, so changing the Image color changes what the next call puts on the
/// equipment.
/// </summary>
public class ColorizeButton : MonoBehaviour {

	/// <summary>
	/// Chooses the channel. True writes _EmissionColor scaled by emmisionValue and skips any
	/// greyscale step. False greys each piece's texture and writes _Color unscaled.
	/// </summary>
	public bool Emissive;
	/// <summary>
	/// The slot flags are tested in the order Head, Body, Shoulder, LWeapon, RWeapon, and only the
	/// first true one is used. Setting two of them acts like setting the earlier one alone. With
	/// none true, a call only sends MakeDifference.
	/// </summary>
	public bool Head;
	public bool Body;
	public bool Shoulder;
	public bool LWeapon;
	public bool RWeapon;
	/// <summary>
	/// Used by the emission branch only. Unity's Color times float scales all four components, so a
	/// swatch of (1, 0.5, 0, 1) becomes (3, 1.5, 0, 3), making the emission brighter than the
	/// swatch itself.
	/// </summary>
	float emmisionValue=3;

	/// <summary>
	/// Needs no arguments, only the serialized flags. The same component chain is looked up again
	/// for every piece and never cached. If a link is missing partway, such as an array entry or
	/// the equipment component, the loop throws there and pieces already handled keep their new
	/// color.
	/// </summary>
	public void ChangeColor(){

		// Runs before any recolor and regardless of the flags, so the inventory is notified even
		// when no slot flag is set. Unity's implicit bool check skips a missing or destroyed
		// inventory.
		if(Inventory.MyItemInventory)Inventory.MyItemInventory.SendMessage("MakeDifference");

       // For every matching renderer, this branch writes the swatch color times emmisionValue into
       // the material's _EmissionColor.
       if(Emissive){
						if(Head){
								// Both the static inventory and its Player must exist. Otherwise
								// the slot is skipped without error, though MakeDifference has
								// already been sent.
								if(Inventory.MyItemInventory != null && Inventory.MyItemInventory.Player)
								{
										// Head covers two arrays, HeadLight first and then
										// HeadHeavy. Inactive entries are skipped, so a piece that
										// is inactive at call time keeps its previous color until
										// it is tinted again while active.
										for(int i=0;i< Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().HeadLight.Length;i++){
												if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].active){
														// A SkinnedMeshRenderer on the piece is preferred. A
														// MeshRenderer is used only when no skinned one is
														// present, and a piece with neither is passed over
														// silently.
														if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<SkinnedMeshRenderer>()){
					// Renderer.material gives this renderer its own material instance. The tint
					// therefore lands on this piece only, not on other objects that share the
					// material asset.
					Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<SkinnedMeshRenderer>().material.SetColor("_EmissionColor", GetComponent<UnityEngine.UI.Image>().color*emmisionValue);
														}else if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<MeshRenderer>()){
					Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", GetComponent<UnityEngine.UI.Image>().color*emmisionValue);
														}
					}
				}
					// Same active test, renderer preference and emission write as the HeadLight
					// loop, applied to the heavy head set.
					for(int i=0;i< Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy.Length;i++){
						if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].active){
							if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<SkinnedMeshRenderer>()){
					Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<SkinnedMeshRenderer>().material.SetColor("_EmissionColor", GetComponent<UnityEngine.UI.Image>().color*emmisionValue);
							}else if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<MeshRenderer>()){
					Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", GetComponent<UnityEngine.UI.Image>().color*emmisionValue);
							}
						}
					}
				}
			}else if(Body){
					if(Inventory.MyItemInventory != null && Inventory.MyItemInventory.Player)
					{
						// Body tints each active armor GameObject itself, not its children.
						for(int i=0;i< Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().Armor.Length;i++){
							if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].active){
								if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<SkinnedMeshRenderer>()){
					Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<SkinnedMeshRenderer>().material.SetColor("_EmissionColor", GetComponent<UnityEngine.UI.Image>().color*emmisionValue);
								}else if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<MeshRenderer>()){
					Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", GetComponent<UnityEngine.UI.Image>().color*emmisionValue);
								}
							}
						}
					}
				}else if(Shoulder){
					if(Inventory.MyItemInventory != null && Inventory.MyItemInventory.Player)
					{
						for(int i=0;i< Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().Armor.Length;i++){
							if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].active){
								// Shoulder reuses the Armor array but tints the first child of
								// each active armor object. Every active Armor entry needs at
								// least one child, or GetChild(0) throws and stops the loop.
								if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).GetComponent<SkinnedMeshRenderer>()){
					Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().material.SetColor("_EmissionColor", GetComponent<UnityEngine.UI.Image>().color*emmisionValue);
								}else if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).GetComponent<MeshRenderer>()){
					Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", GetComponent<UnityEngine.UI.Image>().color*emmisionValue);
								}
							}
						}
					}
				}else if(LWeapon){
					if(Inventory.MyItemInventory != null && Inventory.MyItemInventory.Player)
					{
						// The left weapon tints both left-hand arrays in turn, light first and
						// then heavy, the same way Head handles its two sets.
						for(int i=0;i< Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight.Length;i++){
							if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].active){
								if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<SkinnedMeshRenderer>()){
					Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<SkinnedMeshRenderer>().material.SetColor("_EmissionColor", GetComponent<UnityEngine.UI.Image>().color*emmisionValue);
								}else if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<MeshRenderer>()){
					Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", GetComponent<UnityEngine.UI.Image>().color*emmisionValue);
								}
							}
						}
						// The heavy left-hand set gets the same emission write as the light set
						// above.
						for(int i=0;i< Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy.Length;i++){
							if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].active){
								if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<SkinnedMeshRenderer>()){
					Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<SkinnedMeshRenderer>().material.SetColor("_EmissionColor", GetComponent<UnityEngine.UI.Image>().color*emmisionValue);
								}else if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<MeshRenderer>()){
					Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", GetComponent<UnityEngine.UI.Image>().color*emmisionValue);
								}
							}
						}
					}
				}else if(RWeapon){
					if(Inventory.MyItemInventory != null && Inventory.MyItemInventory.Player)
					{
						// The right weapon mirrors the left-weapon case with the right-hand
						// arrays. The two blocks are kept parallel, so a change to one side
						// usually belongs on the other too.
						for(int i=0;i< Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight.Length;i++){
							if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].active){
								if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<SkinnedMeshRenderer>()){
					Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<SkinnedMeshRenderer>().material.SetColor("_EmissionColor", GetComponent<UnityEngine.UI.Image>().color*emmisionValue);
								}else if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<MeshRenderer>()){
					Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", GetComponent<UnityEngine.UI.Image>().color*emmisionValue);
								}
							}
						}
						// Heavy right-hand pieces, handled exactly like the light ones just above.
						for(int i=0;i< Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy.Length;i++){
							if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].active){
								if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<SkinnedMeshRenderer>()){
					Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<SkinnedMeshRenderer>().material.SetColor("_EmissionColor", GetComponent<UnityEngine.UI.Image>().color*emmisionValue);
								}else if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<MeshRenderer>()){
					Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", GetComponent<UnityEngine.UI.Image>().color*emmisionValue);
								}
							}
						}
					}
				}


		}else{
				// Uses the same slot order, null check and arrays as the emission branch. Each
				// active piece first gets SetTextureAtGrey on its TextureConvertGrayscale, and
				// then its _Color is set to the swatch color.
				if(Head){
					if(Inventory.MyItemInventory != null && Inventory.MyItemInventory.Player)
					{
						// As in the emission branch, only pieces whose active flag is set are
						// touched.
						for(int i=0;i< Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().HeadLight.Length;i++){
									if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].active){ 
						// Unlike the renderers, the TextureConvertGrayscale lookup is not checked
						// first. Every active head piece must carry that component or this line
						// throws, and the greyscale call always runs before the color is written.
						Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<TextureConvertGrayscale>().SetTextureAtGrey();
										if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<SkinnedMeshRenderer>()){
						// _Color gets the swatch color as it is, without emmisionValue, so (1,
						// 0.5, 0, 1) stays (1, 0.5, 0, 1).
						Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<SkinnedMeshRenderer>().material.SetColor("_Color", GetComponent<UnityEngine.UI.Image>().color);
										}else if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<MeshRenderer>()){
						Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().HeadLight[i].GetComponent<MeshRenderer>().material.SetColor("_Color", GetComponent<UnityEngine.UI.Image>().color);
										}
									}
						}
						// Heavy head pieces go through the same greyscale-then-tint steps.
						for(int i=0;i< Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy.Length;i++){
									if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].active){
						Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<TextureConvertGrayscale>().SetTextureAtGrey();
										if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<SkinnedMeshRenderer>()){
						Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<SkinnedMeshRenderer>().material.SetColor("_Color", GetComponent<UnityEngine.UI.Image>().color);
										}else if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<MeshRenderer>()){
						Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().HeadHeavy[i].GetComponent<MeshRenderer>().material.SetColor("_Color", GetComponent<UnityEngine.UI.Image>().color);
										}
									}
						}
					}
				}else if(Body){
						if(Inventory.MyItemInventory != null && Inventory.MyItemInventory.Player)
						{
							// Body loops over the Armor array, the same one Shoulder uses, but
							// works on the armor objects themselves.
							for(int i=0;i< Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().Armor.Length;i++){
								if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].active){
						// The greyscale component is expected on the armor object itself here.
						Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<TextureConvertGrayscale>().SetTextureAtGrey();
									if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<SkinnedMeshRenderer>()){
						Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<SkinnedMeshRenderer>().material.SetColor("_Color", GetComponent<UnityEngine.UI.Image>().color);
									}else if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<MeshRenderer>()){
						Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].GetComponent<MeshRenderer>().material.SetColor("_Color", GetComponent<UnityEngine.UI.Image>().color);
									}
								}
							}
						}
					}else if(Shoulder){
						if(Inventory.MyItemInventory != null && Inventory.MyItemInventory.Player)
						{
							// Shoulder again iterates Armor and works on each active entry's first
							// child.
							for(int i=0;i< Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().Armor.Length;i++){
								if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].active){
						// For shoulders, the greyscale component is looked up on the same first
						// child that receives the color. That child, not the armor root, must
						// carry TextureConvertGrayscale.
						Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).gameObject.GetComponent<TextureConvertGrayscale>().SetTextureAtGrey();
									if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).GetComponent<SkinnedMeshRenderer>()){
						Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().material.SetColor("_Color", GetComponent<UnityEngine.UI.Image>().color);
									}else if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).GetComponent<MeshRenderer>()){
						Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().Armor[i].transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color", GetComponent<UnityEngine.UI.Image>().color);
									}
								}
							}
						}
					}else if(LWeapon){
						if(Inventory.MyItemInventory != null && Inventory.MyItemInventory.Player)
						{
							// Left weapon tints both left-hand arrays, light then heavy, each
							// piece greyed before its _Color is set.
							for(int i=0;i< Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight.Length;i++){
								if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].active){
						// Each active light left-hand weapon needs a TextureConvertGrayscale,
						// since the lookup is not checked.
						Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<TextureConvertGrayscale>().SetTextureAtGrey();
									if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<SkinnedMeshRenderer>()){
						Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<SkinnedMeshRenderer>().material.SetColor("_Color", GetComponent<UnityEngine.UI.Image>().color);
									}else if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<MeshRenderer>()){
						Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftLight[i].GetComponent<MeshRenderer>().material.SetColor("_Color", GetComponent<UnityEngine.UI.Image>().color);
									}
								}
							}
							for(int i=0;i< Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy.Length;i++){
								if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].active){
						// Each active heavy left-hand weapon is likewise required to carry
						// TextureConvertGrayscale.
						Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<TextureConvertGrayscale>().SetTextureAtGrey();
									if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<SkinnedMeshRenderer>()){
						Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<SkinnedMeshRenderer>().material.SetColor("_Color", GetComponent<UnityEngine.UI.Image>().color);
									}else if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<MeshRenderer>()){
						Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsLeftHeavy[i].GetComponent<MeshRenderer>().material.SetColor("_Color", GetComponent<UnityEngine.UI.Image>().color);
									}
								}
							}
						}
					}else if(RWeapon){
						if(Inventory.MyItemInventory != null && Inventory.MyItemInventory.Player)
						{
							// Right weapon repeats the left-weapon steps on the right-hand arrays.
							for(int i=0;i< Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight.Length;i++){
								if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].active){
						// Active light right-hand weapons must each have TextureConvertGrayscale
						// before their color is written.
						Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<TextureConvertGrayscale>().SetTextureAtGrey();
									if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<SkinnedMeshRenderer>()){
						Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<SkinnedMeshRenderer>().material.SetColor("_Color", GetComponent<UnityEngine.UI.Image>().color);
									}else if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<MeshRenderer>()){
						Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightLight[i].GetComponent<MeshRenderer>().material.SetColor("_Color", GetComponent<UnityEngine.UI.Image>().color);
									}
								}
							}
							for(int i=0;i< Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy.Length;i++){
								if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].active){
						// The heavy right-hand set follows the same rule: greyscale first, then
						// the unscaled swatch color into _Color.
						Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<TextureConvertGrayscale>().SetTextureAtGrey();
									if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<SkinnedMeshRenderer>()){
						Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<SkinnedMeshRenderer>().material.SetColor("_Color", GetComponent<UnityEngine.UI.Image>().color);
									}else if(Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<MeshRenderer>()){
						Inventory.MyItemInventory.Player.GetComponent<MainCharacterSetupEquipment>().WeaponsRightHeavy[i].GetComponent<MeshRenderer>().material.SetColor("_Color", GetComponent<UnityEngine.UI.Image>().color);
									}
								}
							}
						}
				}
			}

	}
}
