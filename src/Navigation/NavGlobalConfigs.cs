/*
 * Holds static navigation-wide state: the NavMesh in use, three debug-drawing switches and a list
 * of flag definitions looked up by exact name or by shared bits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Navigation {
    class NavGlobalConfigs {
        public static NavMesh usedNavmesh;
    
        public static bool bDebugDrawPoly = true;
        public static bool bDebugDrawNavEdge = true;
        public static bool bDebugDrawLinker = true;
    
        public static List<FieldFlagInfo> flagDefines = new List<FieldFlagInfo>();
    
        static int _catchFindIdx = 0;
        /// <summary>
        /// Returns the Flag of the first exact name match, or 0 when none matches.
        /// </summary>
        public static int GetFlagByName(string flagName) {
            for (int i = 0; i < flagDefines.Count; i++) {
                if (flagDefines [i].name.Equals (flagName)) {
                    return flagDefines [i].Flag;
                }
            }
            return 0;
        }
    
        /// <summary>
        /// Returns the first entry sharing any bit with flag, or null. It tries the index of the
        /// last hit first, so that entry wins even when an earlier entry also matches.
        /// </summary>
        public static FieldFlagInfo GetFlagInfoByFlag(int flag) {
            if (_catchFindIdx < flagDefines.Count && (flagDefines [_catchFindIdx].Flag & flag) > 0) {
                return flagDefines [_catchFindIdx];
            }
            for (int i = 0; i < flagDefines.Count; i++) {
                if ((flagDefines [i].Flag & flag) > 0) {
                    _catchFindIdx = i;
                    return flagDefines [i];
                }
            }
            return null;
        }
    }
}
