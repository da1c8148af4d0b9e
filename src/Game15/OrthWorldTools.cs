/*
 * Provides the fixed-point arithmetic for the board simulation: positions, speeds and angles in
 * radians are stored as integers multiplied by ratial. collision resolves one moving object
 * against one obstacle by pushing it out and turning its velocity. addVector and setVector keep a
 * vector's components, length and angle consistent. Intermediate values live in static fields, so
 * every call overwrites the same scratch state.
 */
using UnityEngine;
using System;

namespace Game15
{
    static class PhysicsCounter
    {
        private static long a;
        private static long dx, dy;
        private static long subjectNormal;
        private static long complement;
        private static long dd;
        private static long judgeWidth;
        private static long judgeHeight;
        private static long halfEnergy;
        private static long ddabs;
        private static double td;
        private static double tempx;
        private static double tempy;
        private static double tempQuantity;
        private static double tempDegree;

        /// <summary>
        /// Scale between UI units and stored integers: 1 unit is 100000. Angles use the same scale,
        /// so d180 is π·100000, truncated to 314159.
        /// </summary>
        public static float ratial = 100000f;//比例位

        public static int d90 = (int)(Math.PI / 2 * ratial);
        public static int d180 = (int)(Math.PI * ratial);
        public static int d270 = (int)(Math.PI * 3 / 2 * ratial);
        public static int d360 = (int)(Math.PI * 2 * ratial);

        private static DirectionVector forcea = new DirectionVector();
        private static DirectionVector forceb = new DirectionVector();

        /// <summary>
        /// Returns true only when the source's velocity was turned for a hit. An overlap while
        /// already moving away returns false, so the caller goes on to the next barrier. Both
        /// boxes, sized by half extents, must overlap first.
        /// </summary>
        public static bool collision(PhysicsObject source, PhysicsObject subject)
        {

            dx = source.x - subject.x;
            dy = source.y - subject.y;

            judgeWidth = source.halfWidth + subject.halfWidth;
            judgeHeight = source.halfHeight + subject.halfHeight;
            if (Math.Abs(dx) < judgeWidth && Math.Abs(dy) < judgeHeight)
            {
                if (subject.cliderType == 1)//Pin
                {
                    // Pins are circles whose radius is the sum of half-widths, compared squared in
                    // raw units so misses need no square root.
                    td = (source.halfWidth + subject.halfWidth) * (source.halfWidth + subject.halfWidth);
                    if (dx * dx + dy * dy > td)
                    {
                        return false;
                    }

                    // Angle from the obstacle to the source, moved into [0, 2π).
                    subjectNormal = (long) (Math.Atan2(dy, dx) * ratial);
                    if (subjectNormal < 0)
                    {
                        subjectNormal += d360;
                    }

                    // td is a squared raw distance, so two divisions by ratial and a root give the
                    // contact distance in units; the source is then placed exactly on the circle's
                    // edge.
                    td /= ratial;
                    td /= ratial;
                    td = Math.Sqrt(td);

                    source.x = (long)((subject.x / ratial + td * Math.Cos(subjectNormal / ratial)) * ratial);
                    source.y = (long)((subject.y / ratial + td * Math.Sin(subjectNormal / ratial)) * ratial);
                    if (subject.fixPoint)
                    {
                        // complement is the reverse of travel, and dd is how far the normal lies
                        // from it, wrapped so it stays within ±90°. Travel becomes normal + dd,
                        // the reverse mirrored about the normal. For example, normal 0 and travel
                        // 210° give complement 30°, dd -30° and new travel 330°. A larger gap
                        // means the source is moving away, so there is no bounce.
                        complement = source.force.degree + d180;
                        if (complement > d360)
                        {
                            complement -= d360;
                        }

                        dd = subjectNormal - complement;
                        ddabs = Math.Abs(dd);
                        if (ddabs <= d90 || ddabs >= d270)
                        {
                            if (dd >= d270)
                            {
                                dd -= d360;
                            }
                            if (dd <= -d270)
                            {
                                dd += d360;
                            }

                            // Speed kept after a hit: 65% for pins, 90% for walls, 60% for lines.
                            source.force.setup((int)(subjectNormal + dd), (int)(source.force.quantity * 0.65f));
                            subject.getHit();
                            return true;
                        }
                    }
                    else
                    {
                        // Movable obstacles share the average of both speeds, and each object is
                        // pushed apart along the normal with that speed.
                        halfEnergy = (source.force.quantity + subject.force.quantity) / 2;
                        source.force.setQuantity((int)halfEnergy);
                        subject.force.setQuantity((int)halfEnergy);
                        forcea.setup((int)subjectNormal, (int)halfEnergy);
                        complement = subjectNormal + d180;
                        if (complement > d360)
                        {
                            complement -= d360;
                        }
                        forceb.setup((int)(complement), (int)halfEnergy);
                        source.force.add(forcea);
                        subject.force.add(forceb);

                        return true;
                    }
                }
                else if (subject.cliderType == 2)//Wall
                {
                    complement = source.force.degree + d180;
                    if (complement > d360)
                    {
                        complement -= d360;
                    }

                    dd = subject.normal -  complement;
                    ddabs = Math.Abs(dd);
                    if (ddabs <= d90 || ddabs >= d270)
                    {
                        if (dd >= d270)
                        {
                            dd -= d360;
                        }
                        if (dd <= -d270)
                        {
                            dd += d360;
                        }
                        subject.getHit();
                        source.force.setup((int)(subject.normal + dd), (int)(source.force.quantity * 0.9f));
                        return true;
                    }
                }
                else if (subject.cliderType == 3)//Line
                {
                    //for top only
                    tempy = (subject.linePA / ratial) * (source.x / ratial) + subject.linePB / ratial;
                    // Line obstacles are y = linePA·x + linePB in fixed point. A source above the
                    // line is untouched; one on or below is lifted onto it before reflecting.
                    if (source.y / ratial > tempy)
                    {
                        return false;
                    }
                    else
                    {
                        source.y = (long)((tempy) * ratial);
                        //update force direction
                        complement = source.force.degree + d180;
                        if (complement > d360)
                        {
                            complement -= d360;
                        }

                        dd = subject.normal - complement;
                        ddabs = Math.Abs(dd);
                        if (ddabs <= d90 || ddabs >= d270)
                        {
                            if (dd >= d270)
                            {
                                dd -= d360;
                            }
                            if (dd <= -d270)
                            {
                                dd += d360;
                            }
                            subject.getHit();
                            source.force.setup((int)(subject.normal + dd), (int)(source.force.quantity * 0.6f));
                            return true;
                        }
                    }
                }
            }
            else
            {
                // hitTimes resets whenever the two boxes do not overlap.
                subject.hitTimes = 0;
            }
            return false;
        }

        /// <summary>
        /// Sums the components, then rebuilds length and angle from them. For example, (0, 20000)
        /// plus gravity (0, -7000) gives (0, 13000), length 13000, angle d90. Negative Atan2 angles
        /// are shifted into [0, 2π).
        /// </summary>
        public static void addVector(DirectionVector source, DirectionVector subject)
        {
            source.dx += subject.dx;
            source.dy += subject.dy;
            tempx = (source.dx / ratial);
            tempy = (source.dy / ratial);
            tempQuantity = Math.Sqrt(tempx * tempx + tempy * tempy);
            source.quantity = (int)(tempQuantity * ratial);
            tempDegree = Math.Atan2(tempy , tempx);
            source.degree = (int)(tempDegree * ratial);

            if (source.degree > d360)
            {
                source.degree = source.degree % d360;
            }
            else if (source.degree < 0)
            {
                source.degree += d360;
            }
        }

        /// <summary>
        /// Stores angle and length as given and derives components truncated to int, so a tiny
        /// component such as the x of a d90 vector can become 0.
        /// </summary>
        public static void setVector(DirectionVector source,int idegree,int iquantity)
        {
            tempDegree = idegree / ratial;
            source.degree = idegree;
            tempQuantity = iquantity / ratial;
            source.quantity = iquantity;
            source.dx = (int)((tempQuantity * Math.Cos(tempDegree)) * ratial);
            source.dy = (int)((tempQuantity * Math.Sin(tempDegree)) * ratial);
        }
    }
}
