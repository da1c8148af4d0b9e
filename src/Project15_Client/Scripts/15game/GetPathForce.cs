using UnityEngine;

namespace Game15
{
    // force table: plunger forces that land in each hole (PureCounter's output for the board)
    public class GetPathForce
    {
        public System.Random random = new System.Random();

        private static int[][] m_Forces = new int[][]
        {
            new int[] { 0 }, new int[] { 0 }, new int[] { 0 }, new int[] { 0 },
            new int[] { 0 }, new int[] { 0 }, new int[] { 0 }, new int[] { 0 },
            new int[] { 0 }, new int[] { 0 }, new int[] { 0 }, new int[] { 0 },
            new int[] { 0 }, new int[] { 0 }, new int[] { 0 }, new int[] { 0 }
        };

        // the plunger's force (0..1) picks one of the hole's forces
        public int getForce(float force, int hole)
        {
            int[] forces = m_Forces[hole];
            return forces[(int)(Mathf.Clamp01(force) * (forces.Length - 1))];
        }
    }
}
