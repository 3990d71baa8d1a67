/*
 * Builds the hero's look from the saved loadout. Weapon, shield and helmet prefabs are loaded from
 * Resources and placed under attach points, while a fixed set of Inspector-assigned body, cape and
 * armor renderers are switched on or off and given materials. Init sets the static reference,
 * calls SaveState.Initialize, then equips weapon, shield and full armor. EquipFullArmor hides
 * every renderer, calls one per-set routine chosen from the armor name, then calls EquipHelmet,
 * which picks the cape hood and winged helmet from whichever armor renderers ended up enabled.
 * Hidden renderers' GameObjects are tracked in unusedMeshes so DeleteUnusedMeshes can destroy them
 * later.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lives on a GameObject kept across scene loads. All equipment state is read from the static
/// SaveState lists, indexed by its Equipped* values.
/// </summary>
public class Hero : MonoBehaviour
{
    // single instantiation
    public static Hero hero;
    
    /// <summary>
    /// Nested holders are serializable so their renderer and string fields show up as groups in the
    /// Inspector.
    /// </summary>
    [System.Serializable]
    public class BodyMeshes
    {
        public Renderer baseBody;
    }
    
    [System.Serializable]
    public class CapeMeshes
    {
        /// <summary>
        /// Only one hood renderer is meant to show at a time: the Equip methods enable one and
        /// leave or set the other disabled.
        /// </summary>
        public Renderer baseCapeHoodUp;
        public Renderer baseCapeHoodDown;
    }
    
    [System.Serializable]
    public class ArmorMeshes
    {
        public Renderer armorSet1;
        public Renderer armorSet2;
        public Renderer armorSet3;
        public Renderer armorSet4;
        public Renderer armorSet5;
        public Renderer armorSet6;
        public Renderer armorSet7;
        /// <summary>
        /// The hooded form of armor set 5, shown by EquipArmorSet5 when SaveState.EquippedHelm is
        /// 0.
        /// </summary>
        public Renderer armorSet5Hood;
        
        public Renderer regularBoots;
        public Renderer legGuards;
        public Renderer wingedHelmet;
        public Renderer shoulderPiece;
        public Renderer spikyPiece;
        public Renderer leftShoulder;
    }
    
    /// <summary>
    /// Asset names under Resources/Characters/Hero/Materials. Code may append "Damaged", "Alt",
    /// "AltDamaged", "Alt2" or the cape color to them, so those variant assets must exist
    /// alongside. Comma-separated entries give one material per submesh slot, in slot order.
    /// </summary>
    [System.Serializable]
    public class ArmorMaterialStrings
    {
        public string armorSet1 = "Armor01Base";
        public string armorSet2 = "Armor02Base";
        /// <summary>
        /// Split into three names for the three submesh slots of armorSet3; the variant swaps slot
        /// 1 for armorSet2 plus "Alt2", that is "Armor02BaseAlt2".
        /// </summary>
        public string armorSet3 = "Armor03Base,Armor02Base,LegArmor0102";
        /// <summary>
        /// Two entries for the two submesh slots of armorSet4; only the first has a damaged form.
        /// </summary>
        public string armorSet4 = "Armor04Base,Armor04Body";
        public string armorSet5 = "Armor05Base,Armor05Cape,Armor05Body";
        public string armorSet6 = "Armor06Base";
        public string armorSet7 = "Armor07Base";
        public string armorSet5Hood = "Armor05Base,Armor05Cape,Armor05Body";
        
        public string regularBoots = "Armor01Base";
        public string legGuards = "LegArmor0102";
        /// <summary>
        /// The two hood names get SaveState.CapeColor appended before loading, so one material per
        /// hood per cape color is expected.
        /// </summary>
        public string hoodUp = "CapeHoodUp";
        public string hoodDown = "CapeHoodDown";
        public string wingedHelmet = "HelmetWinged";
    }
    
    //transform reference
    public Transform heroRoot;
    /// <summary>
    /// Moved by CorrectBlobShadow to sit under heroRoot.
    /// </summary>
    public Transform blobShadow;
    
    ///////////////////////////////////////////////////////////
    // public and serialized variables
    ///////////////////////////////////////////////////////////
    public Animation altAnimation;
    public BodyMeshes    bodyMeshes;
    public CapeMeshes capeMeshes;
    public ArmorMeshes armorMeshes;    
    public ArmorMaterialStrings armorMaterialStrings;
    
    public Transform weaponParent;
    /// <summary>
    /// Its GameObject name is overwritten with the unique name so EquipWeapon can tell when the
    /// requested weapon is already on.
    /// </summary>
    public EquipmentPiece equippedWeapon;
    public Transform weaponTip;
    
    public Transform shieldParent;
    public EquipmentPiece equippedShield;
    
    public Transform helmParent;
    public EquipmentPiece equippedHelm;
    
    public Transform[] shieldArrowTargets;
    public AudioSource footsteps;
    /// <summary>
    /// GameObjects of renderers currently hidden by the Equip methods. Every add is guarded by
    /// Contains and every show removes the entry, so it holds no duplicates and lists only hidden
    /// pieces.
    /// </summary>
    List<GameObject> unusedMeshes = new List<GameObject>();
    
    void Awake()
    {
        // Keeps the hero, and the equipment instantiated under its attach points, alive when
        // scenes change.
        DontDestroyOnLoad(gameObject);
    }
    
    //______________________________________
    public void Init()
    {/////////////////////////////////////
        // Only the first Init claims the static slot; a second Hero still loads its own loadout
        // below.
        if (!hero)
        {
            hero = this;
        }
        
        // Must run before the lookups below, which index SaveState's weapon, shield and armor
        // lists by the Equipped* values.
        SaveState.Initialize();
        
        //////////////////////////////////////
        // instantiate loadout
        //////////////////////////////////////
        EquipWeapon(SaveState.weapons[SaveState.EquippedWeapon].uniqueName);
        // Each Equip call reads durability from the same Equipped* index, so the name passed and
        // the index must refer to the same save entry.
        EquipShield(SaveState.shields[SaveState.EquippedShield].uniqueName);
        // No separate helmet call is needed: EquipFullArmor finishes by equipping the saved
        // helmet.
        EquipFullArmor(SaveState.armors[SaveState.EquippedArmor].uniqueName);
        
        foreach (AnimationState a in animation)
        {
        }
    }
    
    /// <summary>
    /// Applies one battle's wear to the three instantiated pieces and to the armor's save entry,
    /// since armor exists only as mesh toggles and has no EquipmentPiece. All three pieces must
    /// already be equipped.
    /// </summary>
    public void DamageUsedEquipment()
    {
        equippedWeapon.DamageEquipment();
        equippedShield.DamageEquipment();
        equippedHelm.DamageEquipment();
        SaveState.armors[SaveState.EquippedArmor].DamageEquipment();
    }
    
    //______________________________________
    public EquipmentPiece EquipWeapon( string uName )
    {////////////////////////////////////
        // Works only because the clone is renamed to uName below; Unity names a fresh clone with a
        // "(Clone)" suffix, which would never match.
        if (equippedWeapon && equippedWeapon.name == uName)
        {
            return equippedWeapon;
        }
    
        if (equippedWeapon)
        {
            // Destroy takes effect at the end of the frame, so the old weapon is still present for
            // the rest of this frame.
            Object.Destroy(equippedWeapon.gameObject);
        }
        
        // Needs a prefab at Resources/ItemPrefabs/<uName> that carries an EquipmentPiece
        // component.
        equippedWeapon = (Instantiate(Resources.Load("ItemPrefabs/"+uName, typeof(GameObject))) as GameObject).GetComponent<EquipmentPiece>();
        
        // Reparenting keeps the world pose, so the prefab's stored local position, rotation and
        // scale are applied afterwards to seat it on the hand.
        equippedWeapon.transform.parent = weaponParent;
        equippedWeapon.transform.localPosition = equippedWeapon.localPositionOnModel;
        equippedWeapon.transform.localEulerAngles = equippedWeapon.localEulerAnglesOnModel;
        equippedWeapon.transform.localScale = equippedWeapon.localScaleOnModel;
        // Durability and wear come from the save entry at SaveState.EquippedWeapon, not from a
        // lookup by uName, so callers must update that index before calling.
        equippedWeapon.currentDurability = SaveState.weapons[SaveState.EquippedWeapon].ItemDurability;
        equippedWeapon.damagePerBattle = SaveState.weapons[SaveState.EquippedWeapon].damagePerBattle;
        equippedWeapon.name = uName;
        
        // Lets Unity free assets of the destroyed weapon that nothing references any more.
        Resources.UnloadUnusedAssets();
        
        return equippedWeapon;
    }
    
    //______________________________________
    public EquipmentPiece EquipShield( string uName )
    {////////////////////////////////////
        // Same early return as the weapon: the renamed clone matches the requested unique name.
        if (equippedShield && equippedShield.name == uName)
        {
            return equippedShield;
        }
    
        if (equippedShield)
        {
            Object.Destroy(equippedShield.gameObject);
        }
        
        // Loaded from the same ItemPrefabs folder as weapons, then seated on shieldParent with the
        // prefab's own local pose.
        equippedShield = (Instantiate(Resources.Load("ItemPrefabs/"+uName, typeof(GameObject))) as GameObject).GetComponent<EquipmentPiece>();
        
        equippedShield.transform.parent = shieldParent;
        equippedShield.transform.localPosition = equippedShield.localPositionOnModel;
        equippedShield.transform.localEulerAngles = equippedShield.localEulerAnglesOnModel;
        equippedShield.transform.localScale = equippedShield.localScaleOnModel;
        // Reads from SaveState.EquippedShield, so that index must already point at this shield.
        equippedShield.currentDurability = SaveState.shields[SaveState.EquippedShield].ItemDurability;
        equippedShield.damagePerBattle = SaveState.shields[SaveState.EquippedShield].damagePerBattle;
        equippedShield.name = uName;
        
        // Frees the old shield's assets once nothing holds them.
        Resources.UnloadUnusedAssets();
        
        return equippedShield;
    }
    
    //______________________________________
    public EquipmentPiece EquipHelmet( string uName )
    {////////////////////////////////////
        // Re-equipping the same helmet while set 5 shows without set 4 hides both hoods here but
        // does not return; the method goes on to rebuild the helmet below.
        if (equippedHelm && equippedHelm.name == uName && armorMeshes.armorSet5.enabled && !armorMeshes.armorSet4.enabled)
        {
            capeMeshes.baseCapeHoodDown.enabled = false;
            capeMeshes.baseCapeHoodUp.enabled = false;
        }
        

        // Both hoods start hidden so that at most the one picked by the branches below ends up
        // shown.
        capeMeshes.baseCapeHoodDown.enabled = false;
        capeMeshes.baseCapeHoodUp.enabled = false;
        
        if (equippedHelm)
        {
            Object.Destroy(equippedHelm.gameObject);
        }
        
        
        // "helmetEmpty" is the no-helmet name. Set 4 then shows the dropped hood and its winged
        // helmet. Either form of set 5 shows no hood. Any other set shows the raised hood.
        if (uName == "helmetEmpty")
        {
            if (armorMeshes.armorSet4.enabled)
            {
                capeMeshes.baseCapeHoodUp.enabled = false;
                capeMeshes.baseCapeHoodDown.enabled = true;
                capeMeshes.baseCapeHoodDown.enabled = true;
                // The hood material is reloaded with the current cape color, since
                // ResetArmorMaterials may have blanked it.
                capeMeshes.baseCapeHoodDown.material = Resources.Load("Characters/Hero/Materials/"+armorMaterialStrings.hoodDown+SaveState.CapeColor, typeof(Material)) as Material;
                if (unusedMeshes.Contains(capeMeshes.baseCapeHoodDown.gameObject))
                {
                    unusedMeshes.Remove(capeMeshes.baseCapeHoodDown.gameObject);
                }
                
                // With set 4 and no helmet, the winged helmet mesh stands in as its headgear.
                armorMeshes.wingedHelmet.enabled = true;
                armorMeshes.wingedHelmet.material = Resources.Load("Characters/Hero/Materials/"+armorMaterialStrings.wingedHelmet, typeof(Material)) as Material;
                if (unusedMeshes.Contains(armorMeshes.wingedHelmet.gameObject))
                {
                    unusedMeshes.Remove(armorMeshes.wingedHelmet.gameObject);
                }
                
            }
            else if (armorMeshes.armorSet5.enabled)
            {
                capeMeshes.baseCapeHoodUp.enabled = false;
            }
            else if (armorMeshes.armorSet5Hood.enabled)
            {
                capeMeshes.baseCapeHoodUp.enabled = false;
            }
            else
            {
                // This hood keeps the material its armor routine gave it; only visibility changes
                // here.
                capeMeshes.baseCapeHoodUp.enabled = true;
            }
        }
        else
        {
            // A real helmet is worn: armors with their own headgear (set 4 and both set-5 forms)
            // get no hood, and all others get the dropped hood under the helmet.
            if (!armorMeshes.armorSet5.enabled && !armorMeshes.armorSet4.enabled && !armorMeshes.armorSet5Hood.enabled)
            {
                capeMeshes.baseCapeHoodDown.enabled = true;
                capeMeshes.baseCapeHoodDown.material = Resources.Load("Characters/Hero/Materials/"+armorMaterialStrings.hoodDown+SaveState.CapeColor, typeof(Material)) as Material;
                if (unusedMeshes.Contains(capeMeshes.baseCapeHoodDown.gameObject))
                {
                    unusedMeshes.Remove(capeMeshes.baseCapeHoodDown.gameObject);
                }
            }
            
            capeMeshes.baseCapeHoodUp.enabled = false;
            
            // A worn helmet always hides the winged helmet and marks it for deletion.
            armorMeshes.wingedHelmet.enabled = false;
            if (!unusedMeshes.Contains(armorMeshes.wingedHelmet.gameObject))
            {
                unusedMeshes.Add(armorMeshes.wingedHelmet.gameObject);
            }
        }
        
        
        // Set 5 picks its hooded or plain mesh from SaveState.EquippedHelm, so changing helmets
        // reruns it. That index must already hold the new helmet before this call.
        if (SaveState.armors[SaveState.EquippedArmor].uniqueName == "armorSet5Var1")
        {
            EquipArmorSet5(SaveState.armors[SaveState.EquippedArmor].uniqueName);
        }
        
        
        // Runs for "helmetEmpty" too, so a prefab by that name must exist under ItemPrefabs.
        equippedHelm = (Instantiate(Resources.Load("ItemPrefabs/"+uName, typeof(GameObject))) as GameObject).GetComponent<EquipmentPiece>();
        
        equippedHelm.transform.parent = helmParent;
        equippedHelm.transform.localPosition = equippedHelm.localPositionOnModel;
        equippedHelm.transform.localEulerAngles = equippedHelm.localEulerAnglesOnModel;
        equippedHelm.transform.localScale = equippedHelm.localScaleOnModel;
        // Durability comes from the save entry at SaveState.EquippedHelm.
        equippedHelm.currentDurability = SaveState.helms[SaveState.EquippedHelm].ItemDurability;
        equippedHelm.damagePerBattle = SaveState.helms[SaveState.EquippedHelm].damagePerBattle;
        equippedHelm.name = uName;
        
        // Frees the old helmet's assets once nothing holds them.
        Resources.UnloadUnusedAssets();
        
        return equippedHelm;
    }
    //______________________________________
    public string EquipFullArmor( string uName )
    {////////////////////////////////////
        // The ninth character is the set digit: in "armorSet3Var2", indices 0 to 7 spell armorSet
        // and index 8 is '3'. A name shorter than nine characters, or with a non-digit there,
        // throws here before any mesh is touched.
        int index = int.Parse(uName[8].ToString());
        // Blanks the swappable materials first so the previous set's textures are dropped before
        // the chosen set loads its own.
        ResetArmorMaterials();
        // Every body, armor and cape renderer is hidden and queued as unused; the set routine
        // below re-enables and dequeues only what it wears.
        bodyMeshes.baseBody.enabled = false;
        if (!unusedMeshes.Contains(bodyMeshes.baseBody.gameObject))
        {
            unusedMeshes.Add(bodyMeshes.baseBody.gameObject);
        }
        
        armorMeshes.armorSet1.enabled = false;
        if (!unusedMeshes.Contains(armorMeshes.armorSet1.gameObject))
        {
            unusedMeshes.Add(armorMeshes.armorSet1.gameObject);
        }
        
        armorMeshes.armorSet2.enabled = false;
        if (!unusedMeshes.Contains(armorMeshes.armorSet2.gameObject))
        {
            unusedMeshes.Add(armorMeshes.armorSet2.gameObject);
        }
        
        armorMeshes.armorSet3.enabled = false;
        if (!unusedMeshes.Contains(armorMeshes.armorSet3.gameObject))
        {
            unusedMeshes.Add(armorMeshes.armorSet3.gameObject);
        }
        
        armorMeshes.armorSet4.enabled = false;
        if (!unusedMeshes.Contains(armorMeshes.armorSet4.gameObject))
        {
            unusedMeshes.Add(armorMeshes.armorSet4.gameObject);
        }
        
        armorMeshes.armorSet5.enabled = false;
        if (!unusedMeshes.Contains(armorMeshes.armorSet5.gameObject))
        {
            unusedMeshes.Add(armorMeshes.armorSet5.gameObject);
        }
        
        armorMeshes.armorSet6.enabled = false;
        if (!unusedMeshes.Contains(armorMeshes.armorSet6.gameObject))
        {
            unusedMeshes.Add(armorMeshes.armorSet6.gameObject);
        }
        
        armorMeshes.armorSet7.enabled = false;
        if (!unusedMeshes.Contains(armorMeshes.armorSet7.gameObject))
        {
            unusedMeshes.Add(armorMeshes.armorSet7.gameObject);
        }
        
        armorMeshes.armorSet5Hood.enabled = false;
        if (!unusedMeshes.Contains(armorMeshes.armorSet5Hood.gameObject))
        {
            unusedMeshes.Add(armorMeshes.armorSet5Hood.gameObject);
        }
        
        capeMeshes.baseCapeHoodUp.enabled = false;
        if (!unusedMeshes.Contains(capeMeshes.baseCapeHoodUp.gameObject))
        {
            unusedMeshes.Add(capeMeshes.baseCapeHoodUp.gameObject);
        }
        
        capeMeshes.baseCapeHoodDown.enabled = false;
        if (!unusedMeshes.Contains(capeMeshes.baseCapeHoodDown.gameObject))
        {
            unusedMeshes.Add(capeMeshes.baseCapeHoodDown.gameObject);
        }
        
        armorMeshes.regularBoots.enabled = false;
        if (!unusedMeshes.Contains(armorMeshes.regularBoots.gameObject))
        {
            unusedMeshes.Add(armorMeshes.regularBoots.gameObject);
        }
        
        armorMeshes.legGuards.enabled = false;
        if (!unusedMeshes.Contains(armorMeshes.legGuards.gameObject))
        {
            unusedMeshes.Add(armorMeshes.legGuards.gameObject);
        }
        
        armorMeshes.wingedHelmet.enabled = false;
        if (!unusedMeshes.Contains(armorMeshes.wingedHelmet.gameObject))
        {
            unusedMeshes.Add(armorMeshes.wingedHelmet.gameObject);
        }
        
        armorMeshes.shoulderPiece.enabled = false;
        if (!unusedMeshes.Contains(armorMeshes.shoulderPiece.gameObject))
        {
            unusedMeshes.Add(armorMeshes.shoulderPiece.gameObject);
        }
        
        armorMeshes.spikyPiece.enabled = false;
        if (!unusedMeshes.Contains(armorMeshes.spikyPiece.gameObject))
        {
            unusedMeshes.Add(armorMeshes.spikyPiece.gameObject);
        }
        
        armorMeshes.leftShoulder.enabled = false;
        if (!unusedMeshes.Contains(armorMeshes.leftShoulder.gameObject))
        {
            unusedMeshes.Add(armorMeshes.leftShoulder.gameObject);
        }
        
        
        // Same character as above picks the routine; the routine's returned display name is not
        // used here.
        switch (uName[8])
        {
        case '1':
            EquipArmorSet1(uName);
            break;
        case '2':
            EquipArmorSet2(uName);
            break;
        case '3':
            EquipArmorSet3(uName);
            break;
        case '4':
            EquipArmorSet4(uName);
            break;
        case '5':
            EquipArmorSet5(uName);
            break;
        case '6':
            EquipArmorSet6(uName);
            break;
        case '7':
            EquipArmorSet7(uName);
            break;
        // Digits 0, 8 and 9 land here after everything was hidden, and the helmet is not equipped.
        default:
            return "??? ERROR ???";
        }
        
        // Must come after the set routine, because EquipHelmet decides the hood and winged helmet
        // from which armor renderers are now enabled.
        EquipHelmet(SaveState.helms[SaveState.EquippedHelm].uniqueName);
        
        // The success value is fixed; the set name from the routine is not passed on.
        return "nothing!!";
    }
    
    /// <summary>
    /// Set 1: base body, armor, boots and raised hood; variant 2 swaps to the Alt material and adds
    /// leg guards.
    /// </summary>
    public string EquipArmorSet1(string uName)
    {
        bodyMeshes.baseBody.enabled = true;
        if (unusedMeshes.Contains(bodyMeshes.baseBody.gameObject))
        {
            unusedMeshes.Remove(bodyMeshes.baseBody.gameObject);
        }
        
        armorMeshes.armorSet1.enabled = true;
        // Threshold is strict: a durability of 51 gets the normal material, while 50 or less gets
        // the "Damaged" one.
        if (SaveState.armors[SaveState.EquippedArmor].ItemDurability > 50)
        {
            armorMeshes.armorSet1.material = Resources.Load("Characters/Hero/Materials/"+armorMaterialStrings.armorSet1, typeof(Material)) as Material;
            if (unusedMeshes.Contains(armorMeshes.armorSet1.gameObject))
            {
                unusedMeshes.Remove(armorMeshes.armorSet1.gameObject);
            }
        }
        else
        {
            armorMeshes.armorSet1.material = Resources.Load("Characters/Hero/Materials/"+armorMaterialStrings.armorSet1+"Damaged", typeof(Material)) as Material;
            if (unusedMeshes.Contains(armorMeshes.armorSet1.gameObject))
            {
                unusedMeshes.Remove(armorMeshes.armorSet1.gameObject);
            }
        }
        
        armorMeshes.regularBoots.enabled = true;
        armorMeshes.regularBoots.material = Resources.Load("Characters/Hero/Materials/"+armorMaterialStrings.regularBoots, typeof(Material)) as Material;
        if (unusedMeshes.Contains(armorMeshes.regularBoots.gameObject))
        {
            unusedMeshes.Remove(armorMeshes.regularBoots.gameObject);
        }
        
        capeMeshes.baseCapeHoodUp.enabled = true;
        // The hood material is the hood-up name plus SaveState.CapeColor.
        capeMeshes.baseCapeHoodUp.material = Resources.Load("Characters/Hero/Materials/"+armorMaterialStrings.hoodUp+SaveState.CapeColor, typeof(Material)) as Material;
        if (unusedMeshes.Contains(capeMeshes.baseCapeHoodUp.gameObject))
        {
            unusedMeshes.Remove(capeMeshes.baseCapeHoodUp.gameObject);
        }
        
        
        // Index 12 is the variant digit: in "armorSet1Var2", index 8 is '1' and index 12 is '2'.
        // Names shorter than 13 characters throw here.
        if (uName[12] == '2')
        {
            if (SaveState.armors[SaveState.EquippedArmor].ItemDurability > 50)
            {
                // Overwrites the material set above with the Alt form, keeping the same durability
                // threshold.
                armorMeshes.armorSet1.material = Resources.Load("Characters/Hero/Materials/"+armorMaterialStrings.armorSet1+"Alt", typeof(Material)) as Material;
            }
            else
            {
                armorMeshes.armorSet1.material = Resources.Load("Characters/Hero/Materials/"+armorMaterialStrings.armorSet1+"AltDamaged", typeof(Material)) as Material;
            }
            
            armorMeshes.legGuards.enabled = true;
            armorMeshes.legGuards.material = Resources.Load("Characters/Hero/Materials/"+armorMaterialStrings.legGuards, typeof(Material)) as Material;
            if (unusedMeshes.Contains(armorMeshes.legGuards.gameObject))
            {
                unusedMeshes.Remove(armorMeshes.legGuards.gameObject);
            }
            
            // The returned label carries a line break, so it can be shown on two lines.
            return "Blood\nArmor";
        }
        
        return "Gladiator\nArmor";
    }
    
    /// <summary>
    /// Set 2 follows the same pattern as set 1; variant 2 also shows the shoulder piece.
    /// </summary>
    public string EquipArmorSet2(string uName)
    {
        bodyMeshes.baseBody.enabled = true;
        if (unusedMeshes.Contains(bodyMeshes.baseBody.gameObject))
        {
            unusedMeshes.Remove(bodyMeshes.baseBody.gameObject);
        }
        
        armorMeshes.armorSet2.enabled = true;
        // Durability above 50 uses the normal material, and 50 or less uses the damaged one.
        if (SaveState.armors[SaveState.EquippedArmor].ItemDurability > 50)
        {
            armorMeshes.armorSet2.material = Resources.Load("Characters/Hero/Materials/"+armorMaterialStrings.armorSet2, typeof(Material)) as Material;
            if (unusedMeshes.Contains(armorMeshes.armorSet2.gameObject))
            {
                unusedMeshes.Remove(armorMeshes.armorSet2.gameObject);
            }
        }
        else
        {
            armorMeshes.armorSet2.material = Resources.Load("Characters/Hero/Materials/"+armorMaterialStrings.armorSet2+"Damaged", typeof(Material)) as Material;
            if (unusedMeshes.Contains(armorMeshes.armorSet2.gameObject))
            {
                unusedMeshes.Remove(armorMeshes.armorSet2.gameObject);
            }
        }
        
        armorMeshes.regularBoots.enabled = true;
        armorMeshes.regularBoots.material = Resources.Load("Characters/Hero/Materials/"+armorMaterialStrings.regularBoots, typeof(Material)) as Material;
        if (unusedMeshes.Contains(armorMeshes.regularBoots.gameObject))
        {
            unusedMeshes.Remove(armorMeshes.regularBoots.gameObject);
        }
        
        capeMeshes.baseCapeHoodUp.enabled = true;
        capeMeshes.baseCapeHoodUp.material = Resources.Load("Characters/Hero/Materials/"+armorMaterialStrings.hoodUp+SaveState.CapeColor, typeof(Material)) as Material;
        if (unusedMeshes.Contains(capeMeshes.baseCapeHoodUp.gameObject))
        {
            unusedMeshes.Remove(capeMeshes.baseCapeHoodUp.gameObject);
        }
        
        
        // Variant digit at index 12, as in "armorSet2Var2".
        if (uName[12] == '2')
        {
            if (SaveState.armors[SaveState.EquippedArmor].ItemDurability > 50)
            {
                armorMeshes.armorSet2.material = Resources.Load("Characters/Hero/Materials/"+armorMaterialStrings.armorSet2+"Alt", typeof(Material)) as Material;
            }
            else
            {
                armorMeshes.armorSet2.material = Resources.Load("Characters/Hero/Materials/"+armorMaterialStrings.armorSet2+"AltDamaged", typeof(Material)) as Material;
            }
            
            armorMeshes.legGuards.enabled = true;
            armorMeshes.legGuards.material = Resources.Load("Characters/Hero/Materials/"+armorMaterialStrings.legGuards, typeof(Material)) as Material;
            if (unusedMeshes.Contains(armorMeshes.legGuards.gameObject))
            {
                unusedMeshes.Remove(armorMeshes.legGuards.gameObject);
            }
            
            // The shoulder piece gets no material here, so it keeps whatever it already has;
            // ResetArmorMaterials does not blank it.
            armorMeshes.shoulderPiece.enabled = true;
            if (unusedMeshes.Contains(armorMeshes.shoulderPiece.gameObject))
            {
                unusedMeshes.Remove(armorMeshes.shoulderPiece.gameObject);
            }
            
            return "Royal Guard\nArmor";
        }
        
        return "Guard\nArmor";
    }
    
    /// <summary>
    /// Set 3 uses a three-slot renderer; only slot 0 switches to a damaged form.
    /// </summary>
    public string EquipArmorSet3(string uName)
    {
        bodyMeshes.baseBody.enabled = true;
        if (unusedMeshes.Contains(bodyMeshes.baseBody.gameObject))
        {
            unusedMeshes.Remove(bodyMeshes.baseBody.gameObject);
        }
        
        armorMeshes.armorSet3.enabled = true;
        Material[] newMaterials = new Material[3];
        // ","[0] is the comma character, so this yields the three names from armorSet3 in slot
        // order.
        string [] newMaterialStrings = armorMaterialStrings.armorSet3.Split(","[0]);
        if (SaveState.armors[SaveState.EquippedArmor].ItemDurability > 50)
        {
            newMaterials[0] = Resources.Load("Characters/Hero/Materials/"+newMaterialStrings[0], typeof(Material)) as Material;
        }
        else
        {
            newMaterials[0] = Resources.Load("Characters/Hero/Materials/"+newMaterialStrings[0]+"Damaged", typeof(Material)) as Material;
        }
        
        newMaterials[1] = Resources.Load("Characters/Hero/Materials/"+newMaterialStrings[1], typeof(Material)) as Material;
        newMaterials[2] = Resources.Load("Characters/Hero/Materials/"+newMaterialStrings[2], typeof(Material)) as Material;
        // The whole array is assigned at once, because Unity's materials property returns and
        // accepts copies, and editing elements in place would not reach the renderer.
        armorMeshes.armorSet3.materials = newMaterials;
        if (unusedMeshes.Contains(armorMeshes.armorSet3.gameObject))
        {
            unusedMeshes.Remove(armorMeshes.armorSet3.gameObject);
        }
        
        armorMeshes.regularBoots.enabled = true;
        armorMeshes.regularBoots.material = Resources.Load("Characters/Hero/Materials/"+armorMaterialStrings.regularBoots, typeof(Material)) as Material;
        if (unusedMeshes.Contains(armorMeshes.regularBoots.gameObject))
        {
            unusedMeshes.Remove(armorMeshes.regularBoots.gameObject);
        }
        
        capeMeshes.baseCapeHoodUp.enabled = true;
        capeMeshes.baseCapeHoodUp.material = Resources.Load("Characters/Hero/Materials/"+armorMaterialStrings.hoodUp+SaveState.CapeColor, typeof(Material)) as Material;
        if (unusedMeshes.Contains(capeMeshes.baseCapeHoodUp.gameObject))
        {
            unusedMeshes.Remove(capeMeshes.baseCapeHoodUp.gameObject);
        }
        
        
        // Variant 2 rebuilds all three slots: slot 0 becomes the Alt or AltDamaged form, slot 1
        // becomes armorSet2 plus "Alt2", and slot 2 stays the same.
        if (uName[12] == '2')
        {
            newMaterials = new Material[3];
            newMaterialStrings = armorMaterialStrings.armorSet3.Split(","[0]);
            if (SaveState.armors[SaveState.EquippedArmor].ItemDurability > 50)
            {
                newMaterials[0] = Resources.Load("Characters/Hero/Materials/"+newMaterialStrings[0]+"Alt", typeof(Material)) as Material;
            }
            else
            {
                newMaterials[0] = Resources.Load("Characters/Hero/Materials/"+newMaterialStrings[0]+"AltDamaged", typeof(Material)) as Material;
            }
            
            newMaterials[1] = Resources.Load("Characters/Hero/Materials/"+armorMaterialStrings.armorSet2+"Alt2", typeof(Material)) as Material;
            newMaterials[2] = Resources.Load("Characters/Hero/Materials/"+newMaterialStrings[2], typeof(Material)) as Material;
            armorMeshes.armorSet3.materials = newMaterials;
            
            
            return "Vanquisher\nArmor";
        }
        
        return "Elite\nArmor";
    }
    
    /// <summary>
    /// Set 4 has no base body and no raised hood; its own body material sits in slot 1, and it adds
    /// the dropped hood and the winged helmet.
    /// </summary>
    public string EquipArmorSet4(string uName)
    {
        armorMeshes.armorSet4.enabled = true;
        // Two slots, matching the two names in armorSet4; only slot 0 has a damaged form.
        Material[] newMaterials = new Material[2];
        string [] newMaterialStrings = armorMaterialStrings.armorSet4.Split(","[0]);
        if (SaveState.armors[SaveState.EquippedArmor].ItemDurability > 50)
        {
            newMaterials[0] = Resources.Load("Characters/Hero/Materials/"+newMaterialStrings[0], typeof(Material)) as Material;
        }
        else
        {
            newMaterials[0] = Resources.Load("Characters/Hero/Materials/"+newMaterialStrings[0]+"Damaged", typeof(Material)) as Material;
        }
        
        newMaterials[1] = Resources.Load("Characters/Hero/Materials/"+newMaterialStrings[1], typeof(Material)) as Material;
        armorMeshes.armorSet4.materials = newMaterials;
        if (unusedMeshes.Contains(armorMeshes.armorSet4.gameObject))
        {
            unusedMeshes.Remove(armorMeshes.armorSet4.gameObject);
        }
            
        if (armorMeshes.armorSet4.enabled)
        {
            capeMeshes.baseCapeHoodDown.enabled = true;
            // The dropped hood uses the cape color so it matches the capes of the other sets.
            capeMeshes.baseCapeHoodDown.material = Resources.Load("Characters/Hero/Materials/"+armorMaterialStrings.hoodDown+SaveState.CapeColor, typeof(Material)) as Material;
            if (unusedMeshes.Contains(capeMeshes.baseCapeHoodDown.gameObject))
            {
                unusedMeshes.Remove(capeMeshes.baseCapeHoodDown.gameObject);
            }
        }
        
        
        // Shown with the armor; EquipHelmet, which runs next, hides it again if a real helmet is
        // worn.
        armorMeshes.wingedHelmet.enabled = true;
        armorMeshes.wingedHelmet.material = Resources.Load("Characters/Hero/Materials/"+armorMaterialStrings.wingedHelmet, typeof(Material)) as Material;
        if (unusedMeshes.Contains(armorMeshes.wingedHelmet.gameObject))
        {
            unusedMeshes.Remove(armorMeshes.wingedHelmet.gameObject);
        }
        
        return "Forsaken\nArmor";
    }
    
    /// <summary>
    /// Also called from EquipHelmet when the helmet changes, so it first hides both set-5 forms and
    /// then shows only the one that fits.
    /// </summary>
    public string EquipArmorSet5(string uName)
    {
        armorMeshes.armorSet5.enabled = false;
        if (!unusedMeshes.Contains(armorMeshes.armorSet5.gameObject))
        {
            unusedMeshes.Add(armorMeshes.armorSet5.gameObject);
        }
        
        armorMeshes.armorSet5Hood.enabled = false;
        if (!unusedMeshes.Contains(armorMeshes.armorSet5Hood.gameObject))
        {
            unusedMeshes.Add(armorMeshes.armorSet5Hood.gameObject);
        }
        
        
        // Helmet index 0 shows the hooded form, and any other index shows the plain one. Both
        // forms take the same three material names from armorSet5.
        if (SaveState.EquippedHelm != 0)
        {
            armorMeshes.armorSet5.enabled = true;
            Material[] newMaterials = new Material[3];
            string [] newMaterialStrings = armorMaterialStrings.armorSet5.Split(","[0]);
            // Only slot 0 has a damaged form, chosen at a durability of 50 or less.
            if (SaveState.armors[SaveState.EquippedArmor].ItemDurability > 50)
            {
                newMaterials[0] = Resources.Load("Characters/Hero/Materials/"+newMaterialStrings[0], typeof(Material)) as Material;
            }
            else
            {
                newMaterials[0] = Resources.Load("Characters/Hero/Materials/"+newMaterialStrings[0]+"Damaged", typeof(Material)) as Material;
            }
            
            
            newMaterials[1] = Resources.Load("Characters/Hero/Materials/"+newMaterialStrings[1], typeof(Material)) as Material;
            newMaterials[1] = Resources.Load("Characters/Hero/Materials/"+newMaterialStrings[1], typeof(Material)) as Material;
            newMaterials[2] = Resources.Load("Characters/Hero/Materials/"+newMaterialStrings[2], typeof(Material)) as Material;
            armorMeshes.armorSet5.materials = newMaterials;
            if (unusedMeshes.Contains(armorMeshes.armorSet5.gameObject))
            {
                unusedMeshes.Remove(armorMeshes.armorSet5.gameObject);
            }
        }
        else
        {
            // Hooded form for helmet index 0: same material names, applied to the armorSet5Hood
            // renderer.
            armorMeshes.armorSet5Hood.enabled = true;
            Material[] newMaterials = new Material[3];
            string [] newMaterialStrings = armorMaterialStrings.armorSet5.Split(","[0]);
            if (SaveState.armors[SaveState.EquippedArmor].ItemDurability > 50)
            {
                newMaterials[0] = Resources.Load("Characters/Hero/Materials/"+newMaterialStrings[0], typeof(Material)) as Material;
            }
            else
            {
                newMaterials[0] = Resources.Load("Characters/Hero/Materials/"+newMaterialStrings[0]+"Damaged", typeof(Material)) as Material;
            }
            
            
            newMaterials[1] = Resources.Load("Characters/Hero/Materials/"+newMaterialStrings[1], typeof(Material)) as Material;
            newMaterials[1] = Resources.Load("Characters/Hero/Materials/"+newMaterialStrings[1], typeof(Material)) as Material;
            newMaterials[2] = Resources.Load("Characters/Hero/Materials/"+newMaterialStrings[2], typeof(Material)) as Material;
            armorMeshes.armorSet5Hood.materials = newMaterials;
            if (unusedMeshes.Contains(armorMeshes.armorSet5Hood.gameObject))
            {
                unusedMeshes.Remove(armorMeshes.armorSet5Hood.gameObject);
            }
        }
        
        // The same label is returned for both forms.
        return "Shadow\nArmor";
    }
    
    /// <summary>
    /// Set 6: base body, armor, boots, leg guards and raised hood, plus the spiky piece and left
    /// shoulder.
    /// </summary>
    public string EquipArmorSet6(string uName)
    {
        bodyMeshes.baseBody.enabled = true;
        if (unusedMeshes.Contains(bodyMeshes.baseBody.gameObject))
        {
            unusedMeshes.Remove(bodyMeshes.baseBody.gameObject);
        }
        
        armorMeshes.armorSet6.enabled = true;
        // Durability above 50 gets the normal material, and 50 or less gets the damaged one.
        if (SaveState.armors[SaveState.EquippedArmor].ItemDurability > 50)
        {
            armorMeshes.armorSet6.material = Resources.Load("Characters/Hero/Materials/"+armorMaterialStrings.armorSet6, typeof(Material)) as Material;
            if (unusedMeshes.Contains(armorMeshes.armorSet6.gameObject))
            {
                unusedMeshes.Remove(armorMeshes.armorSet6.gameObject);
            }
        }
        else
        {
            armorMeshes.armorSet6.material = Resources.Load("Characters/Hero/Materials/"+armorMaterialStrings.armorSet6+"Damaged", typeof(Material)) as Material;
            if (unusedMeshes.Contains(armorMeshes.armorSet6.gameObject))
            {
                unusedMeshes.Remove(armorMeshes.armorSet6.gameObject);
            }
        }
        
        
        armorMeshes.regularBoots.enabled = true;
        armorMeshes.regularBoots.material = Resources.Load("Characters/Hero/Materials/"+armorMaterialStrings.regularBoots, typeof(Material)) as Material;
        if (unusedMeshes.Contains(armorMeshes.regularBoots.gameObject))
        {
            unusedMeshes.Remove(armorMeshes.regularBoots.gameObject);
        }
        
        armorMeshes.legGuards.enabled = true;
        armorMeshes.legGuards.material = Resources.Load("Characters/Hero/Materials/"+armorMaterialStrings.legGuards, typeof(Material)) as Material;
        if (unusedMeshes.Contains(armorMeshes.legGuards.gameObject))
        {
            unusedMeshes.Remove(armorMeshes.legGuards.gameObject);
        }
        
        capeMeshes.baseCapeHoodUp.enabled = true;
        capeMeshes.baseCapeHoodUp.material = Resources.Load("Characters/Hero/Materials/"+armorMaterialStrings.hoodUp+SaveState.CapeColor, typeof(Material)) as Material;
        if (unusedMeshes.Contains(capeMeshes.baseCapeHoodUp.gameObject))
        {
            unusedMeshes.Remove(capeMeshes.baseCapeHoodUp.gameObject);
        }
        
        // The spiky piece and left shoulder get no material here and keep their current one.
        armorMeshes.spikyPiece.enabled = true;
        if (unusedMeshes.Contains(armorMeshes.spikyPiece.gameObject))
        {
            unusedMeshes.Remove(armorMeshes.spikyPiece.gameObject);
        }
        
        armorMeshes.leftShoulder.enabled = true;
        if (unusedMeshes.Contains(armorMeshes.leftShoulder.gameObject))
        {
            unusedMeshes.Remove(armorMeshes.leftShoulder.gameObject);
        }
        
        return "Bite\nArmor";
    }
    
    /// <summary>
    /// Set 7 shows the same pieces as set 6, with its own armor material.
    /// </summary>
    public string EquipArmorSet7(string uName)
    {
        bodyMeshes.baseBody.enabled = true;
        if (unusedMeshes.Contains(bodyMeshes.baseBody.gameObject))
        {
            unusedMeshes.Remove(bodyMeshes.baseBody.gameObject);
        }
        
        armorMeshes.armorSet7.enabled = true;
        // Durability above 50 gets the normal material, and 50 or less gets the damaged one.
        if (SaveState.armors[SaveState.EquippedArmor].ItemDurability > 50)
        {
            armorMeshes.armorSet7.material = Resources.Load("Characters/Hero/Materials/"+armorMaterialStrings.armorSet7, typeof(Material)) as Material;
            if (unusedMeshes.Contains(armorMeshes.armorSet7.gameObject))
            {
                unusedMeshes.Remove(armorMeshes.armorSet7.gameObject);
            }
        }
        else
        {
            armorMeshes.armorSet7.material = Resources.Load("Characters/Hero/Materials/"+armorMaterialStrings.armorSet7+"Damaged", typeof(Material)) as Material;
            if (unusedMeshes.Contains(armorMeshes.armorSet7.gameObject))
            {
                unusedMeshes.Remove(armorMeshes.armorSet7.gameObject);
            }
        }
        
        armorMeshes.regularBoots.enabled = true;
        armorMeshes.regularBoots.material = Resources.Load("Characters/Hero/Materials/"+armorMaterialStrings.regularBoots, typeof(Material)) as Material;
        if (unusedMeshes.Contains(armorMeshes.regularBoots.gameObject))
        {
            unusedMeshes.Remove(armorMeshes.regularBoots.gameObject);
        }
        
        armorMeshes.legGuards.enabled = true;
        armorMeshes.legGuards.material = Resources.Load("Characters/Hero/Materials/"+armorMaterialStrings.legGuards, typeof(Material)) as Material;
        if (unusedMeshes.Contains(armorMeshes.legGuards.gameObject))
        {
            unusedMeshes.Remove(armorMeshes.legGuards.gameObject);
        }
        
        capeMeshes.baseCapeHoodUp.enabled = true;
        capeMeshes.baseCapeHoodUp.material = Resources.Load("Characters/Hero/Materials/"+armorMaterialStrings.hoodUp+SaveState.CapeColor, typeof(Material)) as Material;
        if (unusedMeshes.Contains(capeMeshes.baseCapeHoodUp.gameObject))
        {
            unusedMeshes.Remove(capeMeshes.baseCapeHoodUp.gameObject);
        }
        
        // Like set 6, these two extra pieces keep their existing materials.
        armorMeshes.spikyPiece.enabled = true;
        if (unusedMeshes.Contains(armorMeshes.spikyPiece.gameObject))
        {
            unusedMeshes.Remove(armorMeshes.spikyPiece.gameObject);
        }
        
        armorMeshes.leftShoulder.enabled = true;
        if (unusedMeshes.Contains(armorMeshes.leftShoulder.gameObject))
        {
            unusedMeshes.Remove(armorMeshes.leftShoulder.gameObject);
        }
        
        return "Flame\nArmor";
    }
    
    /// <summary>
    /// Puts the "Blank" material on the swappable armor, leg, boot and hood renderers so no set's
    /// textures stay referenced. armorSet6, armorSet7, armorSet5Hood and wingedHelmet keep theirs.
    /// </summary>
    public void ResetArmorMaterials()
    {
        Material blankMaterial = Resources.Load("Characters/Hero/Materials/Blank", typeof(Material)) as Material;
        armorMeshes.armorSet1.material = blankMaterial;
        armorMeshes.armorSet2.material = blankMaterial;
        // One three-slot array serves both set 3 and set 5, since the materials setter copies it
        // into each renderer.
        Material[] newMaterials = new Material[3];
        newMaterials[0] = blankMaterial;
        newMaterials[1] = blankMaterial;
        newMaterials[2] = blankMaterial;
        armorMeshes.armorSet3.materials = newMaterials;
        armorMeshes.armorSet5.materials = newMaterials;
        // A fresh two-slot array for set 4, matching its slot count.
        newMaterials = new Material[2];
        newMaterials[0] = blankMaterial;
        newMaterials[1] = blankMaterial;
        armorMeshes.armorSet4.materials = newMaterials;
        armorMeshes.legGuards.material = blankMaterial;
        armorMeshes.regularBoots.material = blankMaterial;
        capeMeshes.baseCapeHoodUp.material = blankMaterial;
        capeMeshes.baseCapeHoodDown.material = blankMaterial;
        // With the old materials no longer referenced, Unity can release them.
        Resources.UnloadUnusedAssets();
    }
    
    /// <summary>
    /// Keeps the shadow under the hero's x and z at a fixed height, whatever the hero's own height.
    /// </summary>
    public void CorrectBlobShadow()
    {
        blobShadow.transform.position = new Vector3(heroRoot.transform.position.x, -0.3427966F, heroRoot.transform.position.z);
    }
    
    /// <summary>
    /// Destroys the GameObject of every renderer the Equip methods left hidden, then empties the
    /// list. The renderer fields are not refilled, so call this only when no later Equip call will
    /// need those pieces.
    /// </summary>
    public void DeleteUnusedMeshes()
    {
        foreach (GameObject g in unusedMeshes)
        {
            Destroy(g);
        }
        // Cleared after the loop, so the list is not changed while it is being iterated.
        unusedMeshes.Clear();
        // Frees materials and meshes used only by the destroyed objects.
        Resources.UnloadUnusedAssets();
    }
}
