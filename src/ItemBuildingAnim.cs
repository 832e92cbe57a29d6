/*
 * Shows a building's animated tk2d sprite inside a menu item. The sprite is taken from an object
 * pool by building type and placed using per-level size tables. RefreshData swaps the pooled
 * object only when the type changes, sizes it through GetBuildingSize and CaculateScale, and
 * places an optional attachment child at the point from GetTrigerrPos. It then plays the idle clip
 * for the level and gives the sprites a menu-shader material. Update keeps both sprites on the
 * menu shader each frame through ApplyMenuMaterial, whose cache of menu materials is static and
 * shared by every instance.
 */
using System;
using System.Collections.Generic;
using AutoGenerate.Data;
using AutoGenerate.Type;
using UnityEngine;

internal class ItemBuildingAnim : ItemBase
{
    /// <summary>
    /// Type currently shown; RefreshData rebuilds the sprite only when a different type arrives. It
    /// starts at 0, so a first call with type 0 counts as unchanged and creates nothing.
    /// </summary>
    private int _buildingType = 0;
    /// <summary>
    /// Main animated sprite of the pooled object; null until a created object carries a
    /// tk2dAnimatedSprite component.
    /// </summary>
    private tk2dAnimatedSprite _animatedSprite;
    /// <summary>
    /// Animated sprite on the attachment child, if that child has one; cleared whenever the
    /// building type changes.
    /// </summary>
    private tk2dAnimatedSprite _attachedAnimatedSprite;
    /// <summary>
    /// Animation base name from the building definitions; with the quality folder prefix it forms
    /// the pool key used both to create the object and to hand it back.
    /// </summary>
    private string _buildingResourceName = string.Empty;
    /// <summary>
    /// Child named base name plus "Attachment", or null when the pooled object has no children.
    /// </summary>
    private GameObject _attachment;
    /// <summary>
    /// Menu shader looked up on the first ApplyMenuMaterial call, then shared by all instances.
    /// </summary>
    private static Shader _menuShader;
    /// <summary>
    /// Maps each source material seen on a sprite to the menu-shader material made from it, so each
    /// source gets one menu material across all instances; the shown code only adds entries.
    /// </summary>
    private static readonly Dictionary<Material, Material> _menuMaterials = new Dictionary<Material, Material>();

    /// <summary>
    /// Rebuilds the displayed object when buildingType differs from the current one, then plays the
    /// idle clip for the level on every call. Position and sprite scale from the level tables are
    /// read only on a type change, so a later call with the same type and another level changes
    /// only the clip and materials.
    /// </summary>
    public void RefreshData(int buildingType, int level)
    {
        if(_buildingType != buildingType)
        {
            _buildingType = buildingType;
            string path = string.Empty;
            // Low quality loads from a separate folder; the same prefix is the pool key used when
            // handing the old object back below.
            if (ConfigManager.Instance.QualitySetting == ConfigManager.QualityLevel.Low)
            {
                path = "Building/tkDataLow/Sprite/";
            }
            else
            {
                path = "Building/tkData/Sprite/";
            }

            if (_animatedSprite != null)
            {
                // Detached before returning to the pool so the pooled object no longer moves with
                // this item.
                _animatedSprite.gameObject.transform.parent = null;
                ObjectPoolManager.Instance.RemoveObject(path + _buildingResourceName, _animatedSprite.gameObject);
            }
            // The attachment belongs to the old object, so its references are cleared before the
            // new one is set up.
            _attachedAnimatedSprite = null;
	        _attachment = null;

            _buildingResourceName = CharacterDefineData.Instance.Manager.BuildingDefinesData.GetPropertyByKeyName((AutoGenerate.Type.BuildingType)buildingType).AnimationBaseName;
            GameObject obj = ObjectPoolManager.Instance.CreateObject(path + _buildingResourceName);
            if (obj != null)
            {
                // Every mesh renderer under the new object is put on the Default layer.
                var meshRenderers = obj.GetComponentsInChildren<MeshRenderer>();
                foreach(var meshRenderer in meshRenderers)
                {
                    meshRenderer.gameObject.layer = LayerMask.NameToLayer("Default");
                }

                // Parent first, then reset local position and scale, so the object sits at the
                // item's origin before table values are applied.
                obj.transform.parent = base.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                _animatedSprite = obj.GetComponent("tk2dAnimatedSprite") as tk2dAnimatedSprite;
                if (_animatedSprite != null)
                {
                    // GetBuildingSize clamps the level itself, since the clamp further down runs
                    // after this block.
                    BuildingSizeData data = GetBuildingSize(buildingType, level);
                    obj.transform.localPosition = new Vector3(data.posX, data.posY, data.posZ);
                    _animatedSprite.scale = new Vector3(data.scaleX, data.scaleY);
                    // The uniform local scale comes from the building footprint, while the tk2d
                    // sprite scale above comes from the level table; both apply.
                    float ratio = CaculateScale();
                    obj.transform.localScale = new Vector3(ratio, ratio, ratio);
                    // Any child counts as an attachment, which is then looked up by the name base
                    // name plus "Attachment".
                    if (obj.transform.GetChildCount() > 0)
                    {
                        _attachment = obj.transform.Find(_buildingResourceName + "Attachment").gameObject;
                        _attachedAnimatedSprite = _attachment.GetComponent("tk2dAnimatedSprite") as tk2dAnimatedSprite;
                        // An animated attachment gets the same sprite scale as the main sprite;
                        // any other attachment gets a fixed world rotation of 315 degrees about x
                        // instead.
                        if (_attachedAnimatedSprite != null)
                        {
                            _attachedAnimatedSprite.scale = new Vector3(data.scaleX, data.scaleY);
                        }
                        else
                        {
                            _attachment.transform.rotation = Quaternion.Euler(315f, 0, 0);
                        }
                        
                        // Placed at the main sprite's trigger point, offset by -2 on z.
                        _attachment.transform.localPosition = GetTrigerrPos() + new Vector3(0, 0, -2f);
                    }
                }
            }
        }

		// Levels of zero or below play level 1's clip; level 0 plays "Idle_1".
		if (level <= 0)
		{
			level = 1;
		}
        if(_animatedSprite != null)
        {
            _animatedSprite.Play("Idle_" + level, 1.0f, true);
            // A new menu-shader material is made on each call, keeping only the main texture of
            // the sprite's current material.
            var shader = Shader.Find("Custom/PremulVertexColorInMenu");
            var material = new Material(shader);
            material.SetTexture("_MainTex", _animatedSprite.renderer.material.GetTexture("_MainTex"));
            _animatedSprite.renderer.material = material;
        }
        if(_attachedAnimatedSprite != null)
        {
            _attachedAnimatedSprite.Play("Idle_" + level, 1.0f, false);
            var shader = Shader.Find("Custom/PremulVertexColorInMenu");
            var material = new Material(shader);
            material.SetTexture("_MainTex", _attachedAnimatedSprite.renderer.material.GetTexture("_MainTex"));
            _attachedAnimatedSprite.renderer.material = material;
        }
        // Repositioned on every call, after the new clip starts, using the trigger point the main
        // sprite reports at that moment.
        if (_attachment != null)
        {
            _attachment.transform.localPosition = GetTrigerrPos() + new Vector3(0, 0, -2f);
        }
    }


    /// <summary>
    /// Every frame, a sprite whose material does not use the menu shader gets a menu-shader Material.
    /// It copies the _MainTex of the sprite's material and is reused for that source material.
    /// </summary>
    private void Update()
    {
        // Once RefreshData has set a menu-shader material, these calls return at the shader check
        // unless the renderer's shared material has since been replaced by one with another
        // shader.
        if (_animatedSprite != null)
        {
            ApplyMenuMaterial(_animatedSprite);
        }
        if (_attachedAnimatedSprite != null)
        {
            ApplyMenuMaterial(_attachedAnimatedSprite);
        }
    }

    /// <summary>
    /// Puts the sprite's renderer on the menu shader, reusing one cached material per source
    /// material. It reads and writes sharedMaterial, so no per-renderer copy is made here.
    /// </summary>
    private static void ApplyMenuMaterial(tk2dAnimatedSprite sprite)
    {
        if (_menuShader == null)
        {
            _menuShader = Shader.Find("Custom/PremulVertexColorInMenu");
        }
        Material current = sprite.renderer.sharedMaterial;
        // Already on the menu shader, so nothing is done; this also keeps a menu material from
        // being wrapped again.
        if (current.shader == _menuShader)
        {
            return;
        }
        Material menuMaterial;
        // A cached entry that compares equal to null, as a destroyed Unity object does, is rebuilt
        // rather than used.
        if (!_menuMaterials.TryGetValue(current, out menuMaterial) || menuMaterial == null)
        {
            menuMaterial = new Material(_menuShader);
            menuMaterial.SetTexture("_MainTex", current.GetTexture("_MainTex"));
            _menuMaterials[current] = menuMaterial;
        }
        sprite.renderer.sharedMaterial = menuMaterial;
    }

    /// <summary>
    /// Turns the sprite's trigger position into an offset along its transform's up and right axes,
    /// scaled by the corner extents. With corners (-1, 1, -2, 2) and trigger (0.5, 0.25), the
    /// unflipped result is (2 - -2) * 0.25 = 1 along up plus (1 - -1) * 0.5 = 1 along right.
    /// </summary>
    private Vector3 GetTrigerrPos()
    {
        Vector4 c = _animatedSprite.GetPositionCorner();
        Vector2 t = _animatedSprite.triggerPos;
        // When flipped, the up term uses x and y and the right term uses z and w, with the signs
        // reversed; the same inputs give -0.5 along up and -2 along right.
        if (_animatedSprite.flipped)
        {
            return (c.x - c.y) * t.y * _animatedSprite.transform.up + (c.z - c.w) * t.x * _animatedSprite.transform.right;

        }
        else
        {
            return (c.w - c.z) * t.y * _animatedSprite.transform.up + (c.y - c.x) * t.x * _animatedSprite.transform.right;
        }
    }

    /// <summary>
    /// Returns 18 divided by an adjusted footprint. A size of 3 gives 6. GoldMine and Camp double
    /// the size, so 3 gives 18 / 6 = 3. AllianceCenter halves it, so 4 gives 18 / 2 = 9.
    /// </summary>
    private float CaculateScale()
    {
        BuildingDefines define = CharacterDefineData.Instance.Manager.BuildingDefinesData.GetPropertyByKeyName((BuildingType)_buildingType);
        float source = define.BuildSize;
        // A zero size returns 0 and shrinks the object to nothing; this check runs before the Wall
        // and GoldStorage override, so those also return 0 when their defined size is 0.
        if (source == 0) return 0;

        // Wall and GoldStorage ignore the defined size and use 16, giving 18 / 16 = 1.125.
        if (_buildingType == (int)BuildingType.Wall)
        {
            source = 16;
        }
        if (_buildingType == (int)BuildingType.GoldStorage)
        {
            source = 16;
        }
        if (_buildingType == (int)BuildingType.GoldMine)
        {
            source *= 2;
        }
        if (_buildingType == (int)BuildingType.AllianceCenter)
        {
            source *= .5f;
        }
        if (_buildingType == (int)BuildingType.Camp)
        {
            source *= 2;
        }
        return 18 / source;
    }

    private struct BuildingSizeData
    {
        public float scaleX;
        public float scaleY;
        public float posX;
        public float posY;
        public float posZ;
    }

    /// <summary>
    /// Reads sprite scale and local position for the type from its own table, keyed by level, which
    /// is clamped to at least 1.
    /// </summary>
    private BuildingSizeData GetBuildingSize(int buildingType, int level)
    {
        if (level <= 0)
        {
            level = 1;
        }

        BuildingSizeData sizeData = new BuildingSizeData();

        switch ((BuildingType)buildingType)
        {
            case BuildingType.Main:
                MainBuildingSizeProperty mainSizeData = CharacterDefineData.Instance.Manager.MainBuildingSizePropertyData.GetPropertyByKeyName(level);
                sizeData.scaleX = mainSizeData.ScaleX;
                sizeData.scaleY = mainSizeData.ScaleY;
                sizeData.posX = mainSizeData.PosX;
                sizeData.posY = mainSizeData.PosY;
                sizeData.posZ = mainSizeData.PosZ;
                break;
            case BuildingType.ResearchCenter:
                ResearchCenterSizeProperty researchSizeData = CharacterDefineData.Instance.Manager.ResearchCenterSizePropertyData.GetPropertyByKeyName(level);
                sizeData.scaleX = researchSizeData.ScaleX;
                sizeData.scaleY = researchSizeData.ScaleY;
                sizeData.posX = researchSizeData.PosX;
                sizeData.posY = researchSizeData.PosY;
                sizeData.posZ = researchSizeData.PosZ;
                break;
            case BuildingType.AllianceCenter:
                AllianceCenterSizeProperty allianceCenterSizeData = CharacterDefineData.Instance.Manager.AllianceCenterSizePropertyData.GetPropertyByKeyName(level);
                sizeData.scaleX = allianceCenterSizeData.ScaleX;
                sizeData.scaleY = allianceCenterSizeData.ScaleY;
                sizeData.posX = allianceCenterSizeData.PosX;
                sizeData.posY = allianceCenterSizeData.PosY;
                sizeData.posZ = allianceCenterSizeData.PosZ;
                break;
            case BuildingType.GoldMine:
                GoldMineSizeProperty goldMineSizeData = CharacterDefineData.Instance.Manager.GoldMineSizePropertyData.GetPropertyByKeyName(level);
                sizeData.scaleX = goldMineSizeData.ScaleX;
                sizeData.scaleY = goldMineSizeData.ScaleY;
                sizeData.posX = goldMineSizeData.PosX;
                sizeData.posY = goldMineSizeData.PosY;
                sizeData.posZ = goldMineSizeData.PosZ;
                break;
            case BuildingType.ManaSource:
                ManaSourceSizeProperty manaSourceSizeData = CharacterDefineData.Instance.Manager.ManaSourceSizePropertyData.GetPropertyByKeyName(level);
                sizeData.scaleX = manaSourceSizeData.ScaleX;
                sizeData.scaleY = manaSourceSizeData.ScaleY;
                sizeData.posX = manaSourceSizeData.PosX;
                sizeData.posY = manaSourceSizeData.PosY;
                sizeData.posZ = manaSourceSizeData.PosZ;
                break;
            case BuildingType.GoldStorage:
                GoldStorageSizeProperty goldStorageSizeData = CharacterDefineData.Instance.Manager.GoldStorageSizePropertyData.GetPropertyByKeyName(level);
                sizeData.scaleX = goldStorageSizeData.ScaleX;
                sizeData.scaleY = goldStorageSizeData.ScaleY;
                sizeData.posX = goldStorageSizeData.PosX;
                sizeData.posY = goldStorageSizeData.PosY;
                sizeData.posZ = goldStorageSizeData.PosZ;
                break;
            case BuildingType.ManaStorage:
                ManaStorageSizeProperty manaStorageSizeData = CharacterDefineData.Instance.Manager.ManaStorageSizePropertyData.GetPropertyByKeyName(level);
                sizeData.scaleX = manaStorageSizeData.ScaleX;
                sizeData.scaleY = manaStorageSizeData.ScaleY;
                sizeData.posX = manaStorageSizeData.PosX;
                sizeData.posY = manaStorageSizeData.PosY;
                sizeData.posZ = manaStorageSizeData.PosZ;
                break;
            case BuildingType.Barracks:
                BarracksSizeProperty barracksSizeData = CharacterDefineData.Instance.Manager.BarracksSizePropertyData.GetPropertyByKeyName(level);
                sizeData.scaleX = barracksSizeData.ScaleX;
                sizeData.scaleY = barracksSizeData.ScaleY;
                sizeData.posX = barracksSizeData.PosX;
                sizeData.posY = barracksSizeData.PosY;
                sizeData.posZ = barracksSizeData.PosZ;
                break;
            case BuildingType.Camp:
                CampSizeProperty campSizeData = CharacterDefineData.Instance.Manager.CampSizePropertyData.GetPropertyByKeyName(level);
                sizeData.scaleX = campSizeData.ScaleX;
                sizeData.scaleY = campSizeData.ScaleY;
                sizeData.posX = campSizeData.PosX;
                sizeData.posY = campSizeData.PosY;
                sizeData.posZ = campSizeData.PosZ;
                break;
            case BuildingType.Shrine:
                ShrineSizeProperty shrineSizeData = CharacterDefineData.Instance.Manager.ShrineSizePropertyData.GetPropertyByKeyName(level);
                sizeData.scaleX = shrineSizeData.ScaleX;
                sizeData.scaleY = shrineSizeData.ScaleY;
                sizeData.posX = shrineSizeData.PosX;
                sizeData.posY = shrineSizeData.PosY;
                sizeData.posZ = shrineSizeData.PosZ;
                break;
            case BuildingType.Tower1:
                Tower1SizeProperty tower1SizeData = CharacterDefineData.Instance.Manager.Tower1SizePropertyData.GetPropertyByKeyName(level);
                sizeData.scaleX = tower1SizeData.ScaleX;
                sizeData.scaleY = tower1SizeData.ScaleY;
                sizeData.posX = tower1SizeData.PosX;
                sizeData.posY = tower1SizeData.PosY;
                sizeData.posZ = tower1SizeData.PosZ;
                break;
            case BuildingType.Tower2:
                Tower2SizeProperty tower2SizeData = CharacterDefineData.Instance.Manager.Tower2SizePropertyData.GetPropertyByKeyName(level);
                sizeData.scaleX = tower2SizeData.ScaleX;
                sizeData.scaleY = tower2SizeData.ScaleY;
                sizeData.posX = tower2SizeData.PosX;
                sizeData.posY = tower2SizeData.PosY;
                sizeData.posZ = tower2SizeData.PosZ;
                break;
            case BuildingType.Tower3:
                Tower3SizeProperty tower3SizeData = CharacterDefineData.Instance.Manager.Tower3SizePropertyData.GetPropertyByKeyName(level);
                sizeData.scaleX = tower3SizeData.ScaleX;
                sizeData.scaleY = tower3SizeData.ScaleY;
                sizeData.posX = tower3SizeData.PosX;
                sizeData.posY = tower3SizeData.PosY;
                sizeData.posZ = tower3SizeData.PosZ;
                break;
            case BuildingType.Tower4:
                Tower4SizeProperty tower4SizeData = CharacterDefineData.Instance.Manager.Tower4SizePropertyData.GetPropertyByKeyName(level);
                sizeData.scaleX = tower4SizeData.ScaleX;
                sizeData.scaleY = tower4SizeData.ScaleY;
                sizeData.posX = tower4SizeData.PosX;
                sizeData.posY = tower4SizeData.PosY;
                sizeData.posZ = tower4SizeData.PosZ;
                break;
            case BuildingType.Tower5:
                Tower5SizeProperty tower5SizeData = CharacterDefineData.Instance.Manager.Tower5SizePropertyData.GetPropertyByKeyName(level);
                sizeData.scaleX = tower5SizeData.ScaleX;
                sizeData.scaleY = tower5SizeData.ScaleY;
                sizeData.posX = tower5SizeData.PosX;
                sizeData.posY = tower5SizeData.PosY;
                sizeData.posZ = tower5SizeData.PosZ;
                break;
            case BuildingType.Tower6:
                Tower6SizeProperty tower6SizeData = CharacterDefineData.Instance.Manager.Tower6SizePropertyData.GetPropertyByKeyName(level);
                sizeData.scaleX = tower6SizeData.ScaleX;
                sizeData.scaleY = tower6SizeData.ScaleY;
                sizeData.posX = tower6SizeData.PosX;
                sizeData.posY = tower6SizeData.PosY;
                sizeData.posZ = tower6SizeData.PosZ;
                break;
            case BuildingType.Tower7:
                Tower7SizeProperty tower7SizeData = CharacterDefineData.Instance.Manager.Tower7SizePropertyData.GetPropertyByKeyName(level);
                sizeData.scaleX = tower7SizeData.ScaleX;
                sizeData.scaleY = tower7SizeData.ScaleY;
                sizeData.posX = tower7SizeData.PosX;
                sizeData.posY = tower7SizeData.PosY;
                sizeData.posZ = tower7SizeData.PosZ;
                break;
            // These three types use no table: a fixed sprite scale of 20 and the local origin, for
            // any level.
            case BuildingType.Wall:
            case BuildingType.Trap:
            case BuildingType.HeavyTrap:
                sizeData.scaleX = 1f * 20;
                sizeData.scaleY = 1f * 20;
                sizeData.posX = 0f;
                sizeData.posY = 0f;
                sizeData.posZ = 0;
                break;
            case BuildingType.WorkerShack:
                WorkerShackSizeProperty workerShackSizeData = CharacterDefineData.Instance.Manager.WorkerShackSizePropertyData.GetPropertyByKeyName(level);
                sizeData.scaleX = workerShackSizeData.ScaleX;
                sizeData.scaleY = workerShackSizeData.ScaleY;
                sizeData.posX = workerShackSizeData.PosX;
                sizeData.posY = workerShackSizeData.PosY;
                sizeData.posZ = workerShackSizeData.PosZ;
                break;
            case BuildingType.LuckyHouse:
		        LuckyHouseSizeProperty luckyHouseSizeData = CharacterDefineData.Instance.Manager.LuckyHouseSizePropertyData.GetPropertyByKeyName(level);
		        sizeData.scaleX = luckyHouseSizeData.ScaleX;
        		sizeData.scaleY = luckyHouseSizeData.ScaleY;
        		sizeData.posX = luckyHouseSizeData.PosX;
	        	sizeData.posY = luckyHouseSizeData.PosY;
		        sizeData.posZ = luckyHouseSizeData.PosZ;
                break;
            // Types without a case here throw; RefreshData calls this whenever the new object has
            // an animated sprite.
            default:
                throw new ArgumentOutOfRangeException("buildingType");

        }
        return sizeData;
    }
}
