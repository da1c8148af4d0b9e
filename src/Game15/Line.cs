/*
 * Builds a sloped wall collider of type 3 from a box scaled by PhysicsCounter.ratial. It stores a
 * normal angle and the slope and intercept of one of the box's diagonals, and reports hits to the
 * owning OrthWorld.
 */
using System;
using UnityEngine;

namespace Game15
{
    class Line : PhysicsObject
    {

        public OrthWorld mother = null;
        public Line(int width, int height, int ix, int iy, int normalDegree, bool left, OrthWorld imother)
            : base()
        {
            mother = imother;
            //convert from degree to radians (normal)
            normal = (int)(normalDegree / 180f * Math.PI * PhysicsCounter.ratial);
            cliderType = 3;
            halfWidth = (int)(width * PhysicsCounter.ratial / 2f);
            halfHeight = (int)(height * PhysicsCounter.ratial / 2f);
            x = (int)(ix * PhysicsCounter.ratial);
            y = (int)(iy * PhysicsCounter.ratial);
            float lowX, lowY, highX, HighY;
            // left takes the diagonal from (x−halfWidth, y+halfHeight) to (x+halfWidth,
            // y−halfHeight), which gives a negative slope; otherwise the slope is positive.
            if (left)
            {
                lowX = x - halfWidth;
                lowY = y + halfHeight;
                highX = x + halfWidth;
                HighY = y - halfHeight;
            }
            else
            {
                lowX = x - halfWidth;
                lowY = y - halfHeight;
                highX = x + halfWidth;
                HighY = y + halfHeight;
            }
            float alpha = (HighY - lowY) / (highX - lowX);
            // The intercept is computed in unscaled units so the line passes through the box
            // centre, then both slope and intercept are scaled and truncated.
            float beta = y / PhysicsCounter.ratial - alpha * (x / PhysicsCounter.ratial);
            linePA = (int)(alpha * PhysicsCounter.ratial);
            linePB = (int)(beta * PhysicsCounter.ratial);
        }

        public override void getHit()
        {
            mother.touchLine();
        }
    }
}
