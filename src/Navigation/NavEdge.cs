/*
 * Keeps an edge as two Vector3 endpoints, two NavPoly references and two costs, and recycles
 * instances through one static stack. CreateNavEdge pops a destroyed edge and overwrites every
 * field through Refresh, or constructs a new edge when the stack is empty. Destroy pushes the
 * instance back onto the stack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Navigation {
    class NavEdge {
        public Vector3 v1;
        public Vector3 v2;
        public NavPoly p1;
        public NavPoly p2;
        public float cost1;
        public float cost2;
    
        public NavEdge(Vector3 v1, Vector3 v2, NavPoly p1, NavPoly p2, float cost1, float cost2) {
            this.v1 = v1;
            this.v2 = v2;
            this.p1 = p1;
            this.p2 = p2;
            this.cost1 = cost1;
            this.cost2 = cost2;
        }
        
        /// <summary>
        /// Destroyed edges wait here with their old point, polygon and cost values until
        /// CreateNavEdge reuses them or Clean drops them all.
        /// </summary>
        static readonly Stack<NavEdge> _gEdgePool = new Stack<NavEdge> ();
        public static void Clean() {
            _gEdgePool.Clear ();
        }
        public static NavEdge CreateNavEdge(Vector3 v1, Vector3 v2, NavPoly p1, NavPoly p2, float cost1, float cost2) {
            if (_gEdgePool.Count > 0) {
                var item = _gEdgePool.Pop ();
                item.Refresh (v1, v2, p1, p2, cost1, cost2);
                return item;
            }

			return new NavEdge (v1, v2, p1, p2, cost1, cost2);
        }
        static void DestroyNavEdge(NavEdge edge) {
			_gEdgePool.Push (edge);
        }
		public void Destroy() {
			DestroyNavEdge (this);
		}
        public void Refresh(Vector3 v1, Vector3 v2, NavPoly p1, NavPoly p2, float cost1, float cost2) {
            this.v1 = v1;
            this.v2 = v2;
            this.p1 = p1;
            this.p2 = p2;
            this.cost1 = cost1;
            this.cost2 = cost2;
        }
    }
}
