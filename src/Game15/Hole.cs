/*
 * Models a hole collider of type 4 whose size, position and gravity are scaled by
 * PhysicsCounter.ratial. Its hit, in-hole and gravity callbacks forward to the owning OrthWorld,
 * the first two along with this hole's index.
 */
namespace Game15
{
    class Hole : PhysicsObject
    {
        public int index;
        public OrthWorld mother = null;
        public Hole(int width, int height, float ix, float iy, float igravity, int iindex, OrthWorld imother)
            : base()
        {
            mother = imother;
            index = iindex;
            cliderType = 4;

            gravity = (int)(igravity * PhysicsCounter.ratial);
            halfWidth = (int)(width * PhysicsCounter.ratial / 2f);
            halfHeight = (int)(height * PhysicsCounter.ratial / 2f);
            x = (int)(ix * PhysicsCounter.ratial);
            y = (int)(iy * PhysicsCounter.ratial);
        }

        public override void getHit()
        {
            mother.touchHole(index);
        }

        public override void inHole()
        {
            mother.inHole(index);
        }

        public override void gravityEffect()
        {
            // No index is passed here, so the world is not told which hole produced the gravity
            // callback.
            mother.holeGravity();
        }

    }
}
