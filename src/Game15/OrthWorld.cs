/*
 * Runs a fixed-point 2D simulation of up to 16 balls on a pin board and reports each ball's
 * outcome back to a controlling MainMachine. Awake builds three walls, a 5-by-6 grid of Fields
 * cells and one Pin per UI sprite, and registers each pin with every cell whose square contains
 * it. hitBall arms a ball, and Update then advances every armed ball through a status-driven state
 * machine four times per frame. The ball first rides a launch lane and an elliptical curve, then
 * collides with the barriers of the grid cell it sits in, and finally either settles into one of
 * 16 holes or ends its path. pathEnd sends the result to the owner and disarms the ball, while
 * syncBall and forceSyncBall copy positions back out in scene units.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game15
{
    /// <summary>
    /// Positions are stored as longs scaled by PhysicsCounter.ratial, and every scene-unit constant
    /// below is multiplied by it before it is compared or assigned.
    /// </summary>
    public class OrthWorld : MonoBehaviour
    {
        /// <summary>
        /// Fixed pool indexed by the sequence number that callers pass to hitBall, forceSyncBall
        /// and pathEnd, so sequence must be 0 to 15.
        /// </summary>
        Ball[] balls = new Ball[16];
        /// <summary>
        /// Grid cells in row-major order: index 6*i + j covers row i (centre y = 180 - 100*i) and
        /// column j (centre x = 310 - 100*j).
        /// </summary>
        public Fields[] fields = new Fields[30];

        /// <summary>
        /// Awake turns each sprite's local position into a Pin, and a pin's index in this array is
        /// the number touchPin later receives.
        /// </summary>
        public UISprite[] pins;
        public MainMachine mother;

        /// <summary>
        /// Added to a ball's force on every substep while it moves, with direction d270, the
        /// opposite of the d90 launch direction.
        /// </summary>
        private DirectionVector gravity;

        /// <summary>
        /// Shared loop index for syncBall and phyTick, so neither may run while the other is in the
        /// middle of its loop.
        /// </summary>
        private int counter;
        /// <summary>
        /// Scratch values for the curved stretch of phyTick. deltax and deltay persist between
        /// substeps and hold the previous substep's displacement, which seeds the exit velocity.
        /// </summary>
        private double tempa;
        private double tempb;
        private double deltax;
        private double deltay;
        private double tempc;
        private double tempd;
        /// <summary>
        /// Counts frames, not substeps, and touchPin uses it to throttle pin sounds.
        /// </summary>
        private long ticker;
        private long lastPlaySound;

        /// <summary>
        /// The three walls are added to every cell. Pins are then added only to the cells whose
        /// 200-unit square holds them, so a pin near a boundary lands in several overlapping cells.
        /// </summary>
        void Awake()
        {	//场地参数
            for (int i = 0; i < balls.Length; i++)
            {
                balls[i] = new Ball();
            }
            gravity = new DirectionVector();
            gravity.setup(PhysicsCounter.d270, (int)(0.07 * PhysicsCounter.ratial));

            // Left wall, right wall and top wall. Their faces decide each wall's normal in the
            // Wall constructor.
            Wall newWallL = new Wall(10, 380, (int)actualDirection.left, -208, -97,this);
            Wall newWallR = new Wall(10, 380, (int)actualDirection.right, 300, -97, this);
            Wall newWallTop = new Wall(380, 10, (int)actualDirection.down, 61, 221, this);
            int decidedIndex = 0;
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    // j is the inner loop, so decidedIndex equals 6*i + j. For example, i=1, j=2
                    // gives index 8 at centre (110, 80).
                    Fields newField = new Fields(310 - 100 * j, 180 - 100 * i);
                    newField.forceAddBarrier (newWallL);
                    newField.forceAddBarrier (newWallR);
                    newField.forceAddBarrier (newWallTop);
                    fields[decidedIndex] = newField;
                    decidedIndex++;
                }
            }
            // Pins must exist in the cells before the first phyTick, because getBarriers returns
            // the cells' lists as they stand.
            for (int i = 0; i < pins.Length; i++)
            {
                Pin newPin = new Pin(5, 5, pins[i].transform.localPosition.x, pins[i].transform.localPosition.y, i,this);
                for (int j = 0; j < 30; j++)
                {
                    fields[j].judgeCollect(newPin);
                }
            }
        }

        /// <summary>
        /// Re-arms a pooled ball at the launch point (317, -275) with an upward force. Setting
        /// decideHole to 999 marks the hole as undecided, since phyTick only picks a hole while
        /// decideHole is above 15. Clearing nextReady lets the reachTransition branch notify the
        /// owner once for this launch.
        /// </summary>
        public void hitBall(int force, int sequence){
            balls[sequence].x = (long)(317 * PhysicsCounter.ratial);
            balls[sequence].y = (long)(-275 * PhysicsCounter.ratial);
            balls[sequence].force.setup(PhysicsCounter.d90, force);
            balls[sequence].status = (int)ballStatus.movingOut;
			balls[sequence].decideHole = 999;
            balls[sequence].nextReady = false;
			balls[sequence].hooked = true;
        }

        /// <summary>
        /// ballLocations must hold at least 16 entries. Entries for unarmed balls are left
        /// unchanged.
        /// </summary>
        public void syncBall(Vector2[] ballLocations){
            for (counter = 0; counter < balls.Length; counter++)
            {
                if (balls[counter].hooked)
                {
                    ballLocations[counter].x = balls[counter].x / PhysicsCounter.ratial;
                    ballLocations[counter].y = balls[counter].y / PhysicsCounter.ratial;
                }
            }
        }

        /// <summary>
        /// Unlike syncBall, this copies the position even when the ball is not armed.
        /// </summary>
        public void forceSyncBall(int sequence, ref Vector2 ballLocations){
            ballLocations.x = balls[sequence].x / PhysicsCounter.ratial;
            ballLocations.y = balls[sequence].y / PhysicsCounter.ratial;
        }
        /// <summary>
        /// Each frame runs four physics substeps, so movement per frame is four times what one
        /// substep produces.
        /// </summary>
        void Update()
        {
            ticker++;
            phyTick();
            phyTick();
            phyTick();
            phyTick();
        }

        /// <summary>
        /// State machine per armed ball. movingOut and onBoard ignore barriers below y=95.
        /// reachTransition, reachTopBoard and the upper part of onBoard collide with the barriers
        /// of the current grid cell. The three terminal statuses hand off to pathEnd on their next
        /// substep.
        /// </summary>
        void phyTick()
        {
            for (counter = 0; counter < balls.Length; counter++)
            {
                if (balls[counter].hooked)//是否参与运动
                {
                    if (balls[counter].status == (int)ballStatus.movingOut)//小球刚去的阶段
                    {
                        // The ball fell back below the launch point and is parked at (317, -280)
                        // as a launch with no result.
                        if (balls[counter].y < -280 * PhysicsCounter.ratial)
                        {
                            balls[counter].x = (long)(317 * PhysicsCounter.ratial);
                            balls[counter].y = (long)(-280 * PhysicsCounter.ratial);
                            balls[counter].status = (int)ballStatus.beginWithoutAnyResult;///直接完成
                        }
                        else if (balls[counter].y < 95 * PhysicsCounter.ratial)//落到板前
                        {
                            // Below y=95 the ball is held on the vertical lane x=317 and moves
                            // with no barriers at all.
                            balls[counter].addForce(gravity);
                            balls[counter].x = (long)(317 * PhysicsCounter.ratial);
                            balls[counter].regularInteraction(null);
                        }
                        else if (balls[counter].y >= 95 * PhysicsCounter.ratial)//滚到板上
                        {
                            // The force shrinks by 8% each substep on the curve before gravity is
                            // added.
                            balls[counter].force.setQuantity( (int)(balls[counter].force.quantity * 0.92) );//manual friction
                            balls[counter].addForce(gravity);
                            // The pre-move position is saved so the step can be undone if it
                            // overshoots the curve, and so the displacement can be measured
                            // afterwards.
                            tempc = balls[counter].x;
                            tempd = balls[counter].y;
                            balls[counter].regularInteraction(null);
                            // tempa is the height above y=95 in scene units, the vertical
                            // coordinate on the ellipse.
                            tempa = balls[counter].y / PhysicsCounter.ratial - 95;
                            // Past 91 units the ellipse formula nears its end at 95. The ball is
                            // moved back to its saved position and launched along the previous
                            // substep's displacement.
                            if (tempa > 91)
                            {
                                balls[counter].x = (long)(tempc);
                                balls[counter].y = (long)(tempd);
                                // Atan2 gives radians, scaled here by ratial. Any angle below 2.9
                                // (scaled) is raised to 2.9, so the exit direction is never
                                // shallower than that.
                                int newDegree = (int)(Math.Atan2(deltay, deltax) * PhysicsCounter.ratial);
                                if (newDegree < 2.9f * PhysicsCounter.ratial)
                                {
                                    newDegree = (int)(2.9f * PhysicsCounter.ratial);
                                }
                                // The speed is the length of the last displacement in raw units,
                                // then cut to 70%.
                                balls[counter].force.setup(newDegree, (int)(Math.Sqrt((deltax * deltax) + (deltay * deltay))));
                                balls[counter].force.setQuantity( (int)(balls[counter].force.quantity * 0.7) );//manual friction
                                balls[counter].regularInteraction(null);
                                balls[counter].status = (int)ballStatus.reachTransition;
                                // This return leaves phyTick entirely, so balls with higher
                                // indices are skipped for the rest of this substep.
                                return;
                            }
                            // x offset = 67*sqrt(1 - (tempa/95)^2), an ellipse centred at (250,
                            // 95) with semi-axes 67 and 95. At tempa=0 the offset is 67 and x is
                            // 317, the lane. At tempa=57 it is 0.8*67 = 53.6, so x is 303.6.
                            tempb = Math.Sqrt( (1 - ((tempa * tempa) / (95 * 95))) * (67 * 67));
                            // Only y comes from the simulation here. x is forced onto the curve.
                            balls[counter].x = (long)((tempb + 250) * PhysicsCounter.ratial);
                            // These deltas are kept for the exit launch on a later substep.
                            deltax = balls[counter].x - tempc;
                            deltay = balls[counter].y - tempd;
                            // A negative y change means the ball is rolling back down. It is
                            // turned to d180 and handed to onBoard.
                            if (deltay < 0)
                            {
                                balls[counter].force.setDirection(PhysicsCounter.d180);
                                balls[counter].status = (int)ballStatus.onBoard;
                            }
                        }
                    }
                    else if (balls[counter].status == (int)ballStatus.reachTransition)//转弯处，即板与墙接触处
                    {	//运动过程结束的判断
                        // Collisions use only the barriers of the grid cell that holds the ball's
                        // current centre.
                        balls[counter].addForce(gravity);
                        balls[counter].regularInteraction(getBarriers(balls[counter]));
                        // nextReady makes this fire once per launch, the first time the ball drops
                        // below y=93 after reaching the transition.
                        if (!balls[counter].nextReady && balls[counter].y < 93 * PhysicsCounter.ratial) 
                        {
                            balls[counter].nextReady = true;
                            mother.nextReady(counter);
                        }
                        //是否碰到最右侧
                        if (balls[counter].x > 274 * PhysicsCounter.ratial && balls[counter].y > 152 * PhysicsCounter.ratial)
                        {
                            // The far right upper corner ends the path without a hole result.
                            balls[counter].status = (int)ballStatus.reachTheEnd;
                        }
                        // This check comes after the end check, so on a substep where both match,
                        // reachTopBoard wins.
                        if (balls[counter].y < -210 * PhysicsCounter.ratial)//是否到达上板
                        {
                            balls[counter].status = (int)ballStatus.reachTopBoard;
                        }
                    }
                    else if (balls[counter].status == (int)ballStatus.onBoard)
                    {
                        // If the ball drops to the launch bottom, it is reset to the launch point
                        // and counted as a launch with no result.
                        if (balls[counter].y <= -280 * PhysicsCounter.ratial)
                        {
                            balls[counter].x = (long)(317 * PhysicsCounter.ratial);
                            balls[counter].y = (long)(-275 * PhysicsCounter.ratial);
                            balls[counter].status = (int)ballStatus.beginWithoutAnyResult;
                        }
                        else if (balls[counter].y < 95 * PhysicsCounter.ratial)
                        {
                            // Back in the lane region, the ball is held on x=317 again with no
                            // barriers.
                            balls[counter].addForce(gravity);
                            balls[counter].x = (long)(317 * PhysicsCounter.ratial);
                            balls[counter].regularInteraction(null);
                        }
                        else
                        {
                            // At or above y=95 the ball collides with the grid cell's walls and
                            // pins.
                            balls[counter].addForce(gravity);
                            balls[counter].regularInteraction(getBarriers(balls[counter]));
                        }
                    }
                    else 
					if (balls[counter].status == (int)ballStatus.inHole)
					{
						// Terminal statuses do no movement. pathEnd reports the outcome and
						// disarms the ball.
						pathEnd(counter, (int)ballStatus.inHole);
					}
					else if (balls[counter].status == (int)ballStatus.reachTheEnd)
					{
						pathEnd(counter, (int)ballStatus.reachTheEnd);
					}
					else if (balls[counter].status == (int)ballStatus.beginWithoutAnyResult)
					{
						pathEnd(counter, (int)ballStatus.beginWithoutAnyResult);
					}
					else if (balls[counter].status == (int)ballStatus.reachTopBoard)//在上挡壁
					{
						// The ball keeps colliding with the cell's pins and walls even after a
						// hole is chosen.
						balls[counter].addForce(gravity);
                        balls[counter].regularInteraction(getBarriers(balls[counter]));

						// While the hole is undecided (above 15, such as the 999 set by hitBall),
						// the ball's x is tested against 16 narrow windows of about 10 units.
						// Between windows nothing is chosen and the ball moves freely.
						if (balls[counter].decideHole > 15)
						{
							// Windows are tested in order from the smallest x. The first window
							// spans 12 units, and the others span 10.
							if (balls[counter].x > -192 * PhysicsCounter.ratial &&
								balls[counter].x < -180 * PhysicsCounter.ratial)
							{
								balls[counter].decideHole = 0;
							}
							else if (balls[counter].x > -160 * PhysicsCounter.ratial &&
								balls[counter].x < -150 * PhysicsCounter.ratial)
							{
								balls[counter].decideHole = 1;
							}
							else if (balls[counter].x > -129 * PhysicsCounter.ratial &&
								balls[counter].x < -119 * PhysicsCounter.ratial)
							{
								balls[counter].decideHole = 2;
							}
							else if (balls[counter].x > -98 * PhysicsCounter.ratial &&
								balls[counter].x < -88 * PhysicsCounter.ratial)
							{
								balls[counter].decideHole = 3;
							}
							else if (balls[counter].x > -66 * PhysicsCounter.ratial &&
								balls[counter].x < -56 * PhysicsCounter.ratial)
							{
								balls[counter].decideHole = 4;
							}
							else if (balls[counter].x > -35 * PhysicsCounter.ratial &&
								balls[counter].x < -25 * PhysicsCounter.ratial)
							{
								balls[counter].decideHole = 5;
							}
							else if (balls[counter].x > -4 * PhysicsCounter.ratial &&
								balls[counter].x < 6 * PhysicsCounter.ratial)
							{
								balls[counter].decideHole = 6;
							}
							else if (balls[counter].x > 27 * PhysicsCounter.ratial &&
								balls[counter].x < 37 * PhysicsCounter.ratial)
							{
								balls[counter].decideHole = 7;
							}
							else if (balls[counter].x > 58 * PhysicsCounter.ratial &&
								balls[counter].x < 68 * PhysicsCounter.ratial)
							{
								balls[counter].decideHole = 8;
							}
							else if (balls[counter].x > 89 * PhysicsCounter.ratial &&
								balls[counter].x < 99 * PhysicsCounter.ratial)
							{
								balls[counter].decideHole = 9;
							}
							else if (balls[counter].x > 121 * PhysicsCounter.ratial &&
								balls[counter].x < 131 * PhysicsCounter.ratial)
							{
								balls[counter].decideHole = 10;
							}
							else if (balls[counter].x > 152 * PhysicsCounter.ratial &&
								balls[counter].x < 162 * PhysicsCounter.ratial)
							{
								balls[counter].decideHole = 11;
							}
							else if (balls[counter].x > 183 * PhysicsCounter.ratial &&
								balls[counter].x < 193 * PhysicsCounter.ratial)
							{
								balls[counter].decideHole = 12;
							}
							else if (balls[counter].x > 215 * PhysicsCounter.ratial &&
								balls[counter].x < 225 * PhysicsCounter.ratial)
							{
								balls[counter].decideHole = 13;
							}
							else if (balls[counter].x > 246 * PhysicsCounter.ratial &&
								balls[counter].x < 256 * PhysicsCounter.ratial)
							{
								balls[counter].decideHole = 14;
							}
							else if (balls[counter].x > 277 * PhysicsCounter.ratial &&
								balls[counter].x < 287 * PhysicsCounter.ratial)
							{
								balls[counter].decideHole = 15;
							}
						}
						else if (balls[counter].decideHole == 0)
						{
							// Once a hole is chosen, x is snapped to that hole's x on every
							// substep, so only y still evolves. Hole 0 is at -188.
							balls[counter].x = (long)(-188 * PhysicsCounter.ratial);
						}
						else if (balls[counter].decideHole == 1)
						{
							balls[counter].x = (long)(-156 * PhysicsCounter.ratial);
						}
						else if (balls[counter].decideHole == 2)
						{
							balls[counter].x = (long)(-125 * PhysicsCounter.ratial);
						}
						else if (balls[counter].decideHole == 3)
						{
							balls[counter].x = (long)(-94 * PhysicsCounter.ratial);
						}
						else if (balls[counter].decideHole == 4)
						{
							balls[counter].x = (long)(-62 * PhysicsCounter.ratial);
						}
						else if (balls[counter].decideHole == 5)
						{
							balls[counter].x = (long)(-31 * PhysicsCounter.ratial);
						}
						else if (balls[counter].decideHole == 6)
						{
							balls[counter].x = (long)(0 * PhysicsCounter.ratial);
						}
						else if (balls[counter].decideHole == 7)
						{
							balls[counter].x = (long)(31 * PhysicsCounter.ratial);
						}
						else if (balls[counter].decideHole == 8)
						{
							balls[counter].x = (long)(62 * PhysicsCounter.ratial);
						}
						else if (balls[counter].decideHole == 9)
						{
							balls[counter].x = (long)(93 * PhysicsCounter.ratial);
						}
						else if (balls[counter].decideHole == 10)
						{
							balls[counter].x = (long)(125 * PhysicsCounter.ratial);
						}
						else if (balls[counter].decideHole == 11)
						{
							balls[counter].x = (long)(156 * PhysicsCounter.ratial);
						}
						else if (balls[counter].decideHole == 12)
						{
							balls[counter].x = (long)(187 * PhysicsCounter.ratial);
						}
						else if (balls[counter].decideHole == 13)
						{
							balls[counter].x = (long)(219 * PhysicsCounter.ratial);
						}
						else if (balls[counter].decideHole == 14)
						{
							balls[counter].x = (long)(250 * PhysicsCounter.ratial);
						}
						else if (balls[counter].decideHole == 15)
						{
							balls[counter].x = (long)(281 * PhysicsCounter.ratial);
						}

						// Reaching y=-276 ends the fall, whether or not a hole was chosen. An
						// undecided ball therefore reports 999 to ballInHole.
						if (balls[counter].y < -276 * PhysicsCounter.ratial)
						{
							balls[counter].y = (long)(-276 * PhysicsCounter.ratial);
							balls[counter].status = (int)ballStatus.inHole;
						}
					}
                }
            }
        }
        
        /// <summary>
        /// ballInHole reads decideHole before the reset below. After this call the ball stays inert
        /// until hitBall re-arms it. reachTheEnd makes no owner callback here and only disarms the
        /// ball.
        /// </summary>
        public virtual void pathEnd(int sequence, int status)//闭包处理
        {
            if (status == (int)ballStatus.beginWithoutAnyResult)
            {
                mother.fireFail(sequence);
            }
            else if (status == (int)ballStatus.inHole)
            {
                mother.mother.playSound((int)soundType.LandImg, false);
                mother.ballInHole(sequence, balls[sequence].decideHole);
            }
            // decideHole is set to the NotProduceImgYet value, and hitBall later overwrites it
            // with 999.
            balls[sequence].hooked = false;
            balls[sequence].status = (int)ballStatus.NotProduceImgYet;
            balls[sequence].decideHole = (int)ballStatus.NotProduceImgYet;
        }

        public virtual void inHole(int holeNumber)
        {
        }
        
        public void touchHole(int holeNumber)
        {
        }
        /// <summary>
        /// Called through Pin.getHit whenever a ball strikes a pin.
        /// </summary>
        public void touchPin(int pinNumber)
        {
            // Plays at most one pin sound every three frames across all balls. With lastPlaySound
            // at 10, ticker 11 and 12 are silent and 13 plays.
            if (ticker - lastPlaySound > 2)
            {
                lastPlaySound = ticker;
                // The sound is chosen by the pin's position in the pins array: indices 0 to 39, 40
                // to 59, and 60 or more.
                if (pinNumber < 40)
                {
                    mother.mother.playSound((int)soundType.Pin1, false);
                }
                else if (pinNumber < 60)
                {
                    mother.mother.playSound((int)soundType.Pin2, false);
                }
                else
                {
                    mother.mother.playSound((int)soundType.Pin3, false);
                }
            }
        }
        
        public void holeGravity()
        {

        }
        public void touchLine()
        {
        }
		
	    //与其它物理世界分开，因为需要多球检查
        public List<PhysicsObject> getBarriers(Ball cball)
        {
            // Maps a ball to a cell without scaling: x cut points 26e6, 16e6, 6e6, -4e6 and -14e6
            // pick column j from 0 to 5, and y cut points 13e6, 3e6, -7e6 and -17e6 pick row i
            // from 0 to 4. The result is fields[6*i + j]. The cell's own list is returned, and any
            // position is valid because the outer bands are open-ended.
            if (cball.x > 6 * 1000000L)
            {
                if (cball.x > 26 * 1000000L){
                    if (cball.y > 3 * 1000000L){
						if (cball.y > 13 * 1000000L)
                        {
                            return fields[0].barriers;
                        }
                        else
                        {
                            return fields[6].barriers;
                        }
                    }else if (cball.y > -17 * 1000000L){
						if (cball.y > -7 * 1000000L)
                        {
                            return fields[12].barriers;
                        }
                        else
                        {
                            return fields[18].barriers;
                        }
                    }else{
                        return fields[24].barriers;
                    }
                }else if (cball.x > 16 * 1000000L){
                    if (cball.y > 3 * 1000000L){
						if (cball.y > 13 * 1000000L)
                        {
                            return fields[1].barriers;
                        }
                        else
                        {
                            return fields[7].barriers;
                        }
                    }else if (cball.y > -17 * 1000000L){
						if (cball.y > -7 * 1000000L)
                        {
                            return fields[13].barriers;
                        }
                        else
                        {
                            return fields[19].barriers;
                        }
                    }else{
                        return fields[25].barriers;
                    }
                }else{
					if (cball.y > 3 * 1000000L){
						if (cball.y > 13 * 1000000L)
                        {
                            return fields[2].barriers;
                        }
                        else
                        {
                            return fields[8].barriers;
                        }
                    }else if (cball.y > -17 * 1000000L){
						if (cball.y > -7 * 1000000L)
                        {
                            return fields[14].barriers;
                        }
                        else
                        {
                            return fields[20].barriers;
                        }
                    }else{
                        return fields[26].barriers;
                    }
                }
            }else if (cball.x > -4 * 1000000L){
                if (cball.y > 3 * 1000000L){
					if (cball.y > 13 * 1000000L)
                    {
                        return fields[3].barriers;
                    }
                    else
                    {
                        return fields[9].barriers;
                    }
                }else if (cball.y > -17 * 1000000L){
					if (cball.y > -7 * 1000000L)
                    {
                        return fields[15].barriers;
                    }
                    else
                    {
                        return fields[21].barriers;
                    }
                }else{
                    return fields[27].barriers;
                }
            }else if (cball.x > -14 * 1000000L){
                if (cball.y > 3 * 1000000L){
					if (cball.y > 13 * 1000000L)
                    {
                        return fields[4].barriers;
                    }
                    else
                    {
                        return fields[10].barriers;
                    }
                }else if (cball.y > -17 * 1000000L){
					if (cball.y > -7 * 1000000L)
                    {
                        return fields[16].barriers;
                    }
                    else
                    {
                        return fields[22].barriers;
                    }
                }else{
                    return fields[28].barriers;
                }
            }else{
                if (cball.y > 3 * 1000000L){
					if (cball.y > 13 * 1000000L)
                    {
                        return fields[5].barriers;
                    }
                    else
                    {
                        return fields[11].barriers;
                    }
                }else if (cball.y > -17 * 1000000L){
					if (cball.y > -7 * 1000000L)
                    {
                        return fields[17].barriers;
                    }
                    else
                    {
                        return fields[23].barriers;
                    }
                }else{
                    return fields[29].barriers;
                }
            }
        }
    }

    /// <summary>
    /// A fixed square collider built from a pin sprite, which reports hits back to the world by its
    /// sprite index.
    /// </summary>
    class Pin : PhysicsObject
    {
        public int index;
        public OrthWorld mother;
        public Pin(int width, int height, float ix, float iy, int iindex,OrthWorld imother)
        {
            mother = imother;
            index = iindex;
            // cliderType 1 and fixPoint mark a pin, while walls use cliderType 2.
            cliderType = 1;
            fixPoint = true;
            halfWidth = (int)(width * PhysicsCounter.ratial / 2);
            halfHeight = (int)(height * PhysicsCounter.ratial / 2);
            x = (long)(ix * PhysicsCounter.ratial);
            y = (long)(iy * PhysicsCounter.ratial);
        }

        /// <summary>
        /// mother may be null, and then a hit makes no sound.
        /// </summary>
        public override void getHit()
        {
            if (mother != null)
            {
                mother.touchPin(index);
            }
        }
    }

    /// <summary>
    /// A box collider whose normal comes from the face it is given. Its getHit does nothing.
    /// </summary>
    class Wall : PhysicsObject //墙壁
    {
        public OrthWorld mother;
        public Wall(int width, int height, int face, int ix, int iy,OrthWorld imother)
        {
            mother = imother;
            cliderType = 2;
            halfWidth = (int)(width * PhysicsCounter.ratial / 2);
            halfHeight = (int)(height * PhysicsCounter.ratial / 2);
            // The left wall gets 0, the right wall d180 and the top wall d270, the same direction
            // as gravity. A face that matches none of the four leaves normal at its default.
            if (face == (int)actualDirection.left)
            {
                normal = 0;
            }
            else if (face == (int)actualDirection.right)
            {
                normal = PhysicsCounter.d180;
            }
            else if (face == (int)actualDirection.up)
            {
                normal = PhysicsCounter.d90;
            }
            else if (face == (int)actualDirection.down)
            {
                normal = PhysicsCounter.d270;
            }
            x = (long)(ix * PhysicsCounter.ratial);
            y = (long)(iy * PhysicsCounter.ratial);
        }

        public override void getHit()
        {
        }
    }

    /// <summary>
    /// One grid cell. It stores the barriers a ball may touch while its centre lies in the cell.
    /// </summary>
    public class Fields
    {
        private long centerX;
        private long centerY;
        //判断是否触及边缘
        private long collectXStartFrom;
        private long collectXEndAt;
        private long collectYStartFrom;
        private long collectYEndAt;
        /// <summary>
        /// Filled only during Awake and handed out directly by getBarriers.
        /// </summary>
        public List<PhysicsObject> barriers = new List<PhysicsObject>();

        /// <summary>
        /// The names are inverted: the StartFrom fields are the upper bounds (centre + 100) and the
        /// EndAt fields the lower bounds. The squares are 200 units wide, while centres are 100
        /// apart.
        /// </summary>
        public Fields(long x, long y)
        {
            centerX = (long)(x * PhysicsCounter.ratial);
            centerY = (long)(y * PhysicsCounter.ratial);
            collectXStartFrom = centerX + (long)(100 * PhysicsCounter.ratial);
            collectXEndAt = centerX - (long)(100 * PhysicsCounter.ratial);
            collectYStartFrom = centerY + (long)(100 * PhysicsCounter.ratial);
            collectYEndAt = centerY - (long)(100 * PhysicsCounter.ratial);
        }

        /// <summary>
        /// Adds without any position test, which is how every wall ends up in every cell.
        /// </summary>
        public void forceAddBarrier(PhysicsObject forced)
        {
            barriers.Add(forced);
        }

        /// <summary>
        /// The bounds are inclusive, so a pin exactly 100 units from two centres is collected by
        /// both cells.
        /// </summary>
        public void judgeCollect(PhysicsObject barrier)
        {
            if(barrier.x <= collectXStartFrom && barrier.x >= collectXEndAt && barrier.y <= collectYStartFrom && barrier.y >= collectYEndAt){
                barriers.Add(barrier);
            }
        }
    }
}
