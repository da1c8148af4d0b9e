/*
 * Base body for the simulation: a fixed-point position, box half extents, a collider type read by
 * PhysicsCounter.collision, and a velocity vector. regularInteraction steps a body by testing it
 * against a barrier list and then moving it by its velocity.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game15
{
    public class PhysicsObject
    {
        //一体运动
        public long x, y;

        //图形隔离
        public byte cliderType;//1 point 2 wall 3 line

        public long halfWidth, halfHeight;

        //只有Pin
        public bool fixPoint;
        public long normal;
        public long linePA;
        public long linePB;

        //暂时无用的支持：电磁场
        public long gravity;

        public DirectionVector force = new DirectionVector();

        //物理状态
        public int status;
        public int hitTimes;

        //临时变量
        private int a;

        public PhysicsObject()
        {

        }
        
        //身前受到阻力
        public void regularInteraction(List<PhysicsObject> barriers)
        {
            // Stops at the first barrier that turns the velocity, so list order decides which
            // obstacle wins. A body with cliderType 0 skips collisions but still moves.
            if (barriers != null && cliderType != 0)
            {
                for (a = 0; a < barriers.Count; a++)
                {
                    if (PhysicsCounter.collision(this, barriers[a]))
                    {
                        break;
                    }
                }
            }
            additionalEffect();
            x += force.dx;
            y += force.dy;
        }

        public void additionalEffect()
        {

        }

        public void addForce(DirectionVector outerForce)
        {
            force.add(outerForce);
        }

       public virtual void getHit()
        {

        }

       public virtual void inHole()
       {

       }

       public virtual void gravityEffect()
       {

       }
    }
}
