/*
 * Redirects NGUI atlas references to replacement atlases loaded from Resources when the object
 * wakes. The low- or high-resolution path is chosen from the quality setting. One loaded view
 * atlas replaces four references, while the event and stage atlases each replace one. Outside the
 * editor it acts only at low quality. In the editor it also loads high-res atlases unless
 * disableInEditor is set.
 */
using UnityEngine;

namespace NGuiExternal.Internal
{
    class AtlasSetupTool : MonoBehaviour
    {
        const string BasePathHighRes = "Atlases";
        const string BasePathLowRes = "LowResAtlas";

        const string VIEW_NAME = "ViewAtlas";
        const string EVENT_NAME = "EventView";
        const string STAGE_NAME = "StageMapAtlas";

        bool disableInEditor = false;
		public UIAtlas AtlasViewRef;
        public UIAtlas AtlasItemRef;
        public UIAtlas AtlasBuildingRef;
        public UIAtlas AtlasUnitRef;
        public UIAtlas AtlasEventRef;
        public UIAtlas AtlasStageRef;

        static bool isLowRes = true;

        /// <summary>
        /// The parameter hides the static isLowRes field. For example, the paths are
        /// "Atlases/ViewAtlas" and "LowResAtlas/ViewAtlasLowRes".
        /// </summary>
        string GetPathByRes(bool isLowRes, string fileName)
        {
            string resPath = BasePathHighRes + "/" + fileName;
            if (isLowRes)
            {
                resPath = BasePathLowRes + "/" + fileName + "LowRes";
            }

            Debug.Log("res:" + resPath);
            return resPath;
        }

        void Awake()
        {
            // use original resource in editor (if not forced)
            if (disableInEditor && Application.isEditor)
            {
                return;
            }

            bool forceLowRes = ConfigManager.Instance.QualitySetting == ConfigManager.QualityLevel.Low;
            // In the editor at normal quality, execution continues and the high-res paths are
            // loaded.
            if (!Application.isEditor && !forceLowRes)
            {
                return;
            }

            UIAtlas newAtlas;

            newAtlas = Resources.Load(GetPathByRes(forceLowRes, VIEW_NAME), typeof(UIAtlas)) as UIAtlas;
			// A failed load leaves the references unchanged. Otherwise NGUI's replacement field
			// routes users of each reference atlas to the loaded one.
			if (newAtlas != null)
			{
				AtlasViewRef.replacement = newAtlas;

                AtlasBuildingRef.replacement = newAtlas;
                AtlasItemRef.replacement = newAtlas;
                AtlasUnitRef.replacement = newAtlas;
			}

            UIAtlas eventAtlas;

            eventAtlas = Resources.Load(GetPathByRes(forceLowRes, EVENT_NAME), typeof(UIAtlas)) as UIAtlas;
            if (eventAtlas != null)
            {
                AtlasEventRef.replacement = eventAtlas;
            }

            UIAtlas stageAtlas;
            stageAtlas = Resources.Load(GetPathByRes(forceLowRes, STAGE_NAME), typeof(UIAtlas)) as UIAtlas;
            if (stageAtlas != null)
            {
                AtlasStageRef.replacement = stageAtlas;
            }
        }
    }
}
