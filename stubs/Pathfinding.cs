// Stand-in for the A* Pathfinding Project's AstarPath: the scene's component and Scan(). No graph is
// built: the crew that walks it is not part of these scripts.
using UnityEngine;

namespace Pathfinding
{
    public class AstarPath : MonoBehaviour
    {
        public static AstarPath active { get; private set; }

        private void Awake() => active = this;

        public void Scan() { }
    }
}
