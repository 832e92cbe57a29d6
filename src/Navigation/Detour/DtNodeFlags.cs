using UnityEngine;
using System;

namespace Navigation.Detour
{
    //////////////////////////////////////////////////////////////////////////////////////////

    ///Represents additinal information about a node.
    /// @ingroup detour
    [Flags]
    enum DtNodeFlags
    {
        ///Indicates the node is currently an the open list.
        DT_NODE_OPEN = 0x01,
        ///Indicates the node is in the closed list.
        DT_NODE_CLOSED = 0x02,
    };

    //////////////////////////////////////////////////////////////////////////////////////////
}
