/*
 * Defines a ball collider of type 1 whose half width and half height are 11 units scaled by
 * PhysicsCounter.ratial.
 */
namespace Game15
{
    public class Ball : PhysicsObject
    {
        public bool hooked;
        public int decideHole;
        public bool nextReady;

        public Ball()
            : base()
        {
            cliderType = 1;
            halfWidth = (int)(22f * PhysicsCounter.ratial / 2f);
            halfHeight = (int)(22f * PhysicsCounter.ratial / 2f);
        }

    }
}
