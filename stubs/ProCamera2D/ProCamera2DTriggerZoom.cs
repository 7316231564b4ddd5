// Stand-in for the ProCamera2D package's zoom trigger: there is no camera here to zoom, so it is
// only a component that DeathEffect places.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2DTriggerZoom : MonoBehaviour
    {
    }
}
