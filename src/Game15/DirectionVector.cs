/*
 * Keeps a vector both as dx/dy and as a degree/quantity pair; setup brings the angle into range
 * before passing the work to PhysicsCounter.
 */
using UnityEngine;

namespace Game15
{

    public class DirectionVector
    {
        public int dx, dy, degree, quantity;

        public DirectionVector() { }

        public void setup(int idegree, int iquantity)
        {
            // A negative quantity returns early and leaves every field as it was.
            if (iquantity < 0)
                return;
            // Angles above d360 are reduced modulo d360, a negative angle gets a single d360
            // added, and d360 itself passes through unchanged.
            if (idegree > PhysicsCounter.d360)
                idegree %= PhysicsCounter.d360;
            else if (idegree < 0)
                idegree += PhysicsCounter.d360;

            PhysicsCounter.setVector(this, idegree, iquantity);
        }

        public void add(DirectionVector outerVector)
        {
            PhysicsCounter.addVector(this, outerVector);
        }

        public void setQuantity(int newQuantity)
        {
            setup(degree, newQuantity);
        }

        public void setDirection(int newDirection)
        {
            setup(newDirection, quantity);
        }

    }
}
