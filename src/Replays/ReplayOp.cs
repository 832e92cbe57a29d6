/*
 * Data record for one replay operation: its type, time, position and a subtype number; the
 * parameterless constructor leaves pos at Vector3.zero and the rest at defaults.
 */
using UnityEngine;

namespace Replays
{
    class ReplayOp
    {
        public OpType op;
        public float time;
        public Vector3 pos = Vector3.zero;
        public int subType;

        public ReplayOp(OpType op, Vector3 pos,float time,int subType)
        {
            this.op = op;
            this.pos = pos;
            this.time = time;
            this.subType = subType;
        }

        public ReplayOp()
        { }
    }    
}
