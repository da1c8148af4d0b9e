/*
 * Sweeps a ball's launch force from the from value to the to value, simulating one shot per force
 * on a board of walls and pin sprites, and records which of 16 holes each force reaches. Start
 * launches the first ball. Each Update shows progress and runs up to 10000 physics ticks, in which
 * phyTick moves the ball through numbered phases and pathEnd records the result and launches the
 * next force. The sweep halts after the shot at the to value or once every hole holds setLimit
 * forces, and everything runs inside Update on the main thread.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game15
{
/// <summary>
/// 給純力使用的控制器
/// </summary>
public class PureCounter : MonoBehaviour
{
	public UISprite[] pins;

	public UILabel currentStatus;

	public UILabel force0Status;

	public int from;

	public int to;

	public int forceNumber;

	public int setLimit;

	private Ball balls = new Ball();

	private List<PhysicsObject> barriers = new List<PhysicsObject>();

    private DirectionVector gravity;

	private int restrictTick;

	/// <summary>
	/// One list per hole, indexed by decideHole 0 to 15, holding the forces that landed there, at
	/// most setLimit each.
	/// </summary>
	private List<int>[] force0 = new List<int>[16];

	private int force;

	private bool threadRun;

	//處理船轉換
	private double tempa;

	private double tempb;

	/// <summary>
	/// Scratch values for the curved guide in phyTick: tempc/tempd hold the position before a step
	/// and deltax/deltay the last step, kept across ticks so the exit direction can use them.
	/// </summary>
	private double deltax;

	private double deltay;

	private double tempc;

	private double tempd;

	/// <summary>
	/// Unity：初始化
	/// </summary>
	private void Awake()
	{
		//物理狀態初始化
		gravity = new DirectionVector();
        // Gravity uses direction d270 and a magnitude of 0.07 scaled by ratial, the same scale
        // applied to every board coordinate below.
        gravity.setup(PhysicsCounter.d270, (int)(0.07 * PhysicsCounter.ratial));
        
		//邊牆設置
		barriers.Add(new Wall(10, 380, 0, -208, -97, null));
		barriers.Add(new Wall(10, 380, 1, 300, -97, null));
		barriers.Add(new Wall(380, 10, 3, 61, 221, null));
		for (int i = 0; i < this.pins.Length; i++)
		{
			// One Pin per sprite at its local position, numbered by its array index.
			Pin pin = new Pin(5, 5, this.pins[i].transform.localPosition.x, this.pins[i].transform.localPosition.y, i, null);
			barriers.Add(pin);
		}
	}

	/// <summary>
	/// Unity：更新
	/// </summary>
	private void Update()
	{
		if (this.threadRun)
		{
			currentStatus.text = this.force + "";
		}
		else
		{
			currentStatus.text = this.force + ",運算結束";
		}
		// Assumes exactly 16 hole lists, created in Start.
		this.force0Status.text = string.Concat(new object[]
		{
			this.force0[0].Count,
			",",
			this.force0[1].Count,
			",",
			this.force0[2].Count,
			",",
			this.force0[3].Count,
			",",
			this.force0[4].Count,
			",",
			this.force0[5].Count,
			",",
			this.force0[6].Count,
			",",
			this.force0[7].Count,
			",",
			this.force0[8].Count,
			",",
			this.force0[9].Count,
			",",
			this.force0[10].Count,
			",",
			this.force0[11].Count,
			",",
			this.force0[12].Count,
			",",
			this.force0[13].Count,
			",",
			this.force0[14].Count,
			",",
			this.force0[15].Count
		});
		//PhysicsCounter物理計算繪圖
		for (int i = 0; i < 10000; i++)
		{
			// Checked every iteration so ticking stops as soon as pathEnd ends the sweep.
			if (this.threadRun)
			{
				this.phyTick();
			}
		}
	}

	/// <summary>
	/// Unity：開始
	/// </summary>
	private void Start()
	{
		for (int i = 0; i < force0.Length; i++)
		{
			force0[i] = new List<int>();
		}
		threadRun = true;
		force = from;
		hitBall(force);
	}

	/// <summary>
	/// 執行緒用的更新
	/// </summary>
	public void threadtick()
	{
	}

	/// <summary>
	/// 本專案的打球方法
	/// </summary>
	/// <param name="iforce">球的力量</param>
	public void hitBall(int iforce)
	{
		// Puts the ball at the lane bottom and launches it along d90 with the force field (both
		// callers pass that same value); decideHole 999 lets status 7 choose a hole.
		balls.x = (int)(317f * PhysicsCounter.ratial);
		balls.y = (int)(-275f * PhysicsCounter.ratial);
		balls.force.setup(PhysicsCounter.d90, force);
		balls.status = 1;
		balls.decideHole = 999;
		balls.nextReady = false;
		balls.hooked = true;
		restrictTick = 0;
	}

	/// <summary>
	/// 物理更新
	/// </summary>
	private void phyTick()
	{
		// Status 1 rises in the launch lane, 2 moves among barriers, 4 has fallen back, 7 drops
		// into a hole; 3, 5 and 6 are finished and go to pathEnd, and only 3 records a result.
		if (balls.hooked)
		{
			restrictTick++;
			if (balls.status == 1)
			{
                // A ball that drops below the lane bottom ends as status 6 with nothing recorded.
                if (balls.y < -280f * PhysicsCounter.ratial)
				{
					balls.x = (int)(317f * PhysicsCounter.ratial);
					balls.y = (int)(-280f * PhysicsCounter.ratial);
					balls.status = 6;
				}
				else if (balls.y < 95f * PhysicsCounter.ratial)
				{
					balls.addForce(gravity);
					// In the straight lane x is pinned to 317, so only y changes.
					balls.x = (int)(317f * PhysicsCounter.ratial);
					balls.regularInteraction(null);
				}
				else if (balls.y >= 95f * PhysicsCounter.ratial)
				{
					// On the curve the force loses 8% each tick before the step.
					balls.force.setQuantity((int)(balls.force.quantity * 0.92));
					balls.addForce(gravity);
					tempc = (double)balls.x;
					tempd = (double)balls.y;
					balls.regularInteraction(null);
					// tempa is the height above 95 in unscaled units; past 91 the ball leaves the
					// curve.
					tempa = balls.y / PhysicsCounter.ratial - 95f;
					if (tempa > 91.0)
					{
						balls.x = (int)tempc;
						balls.y = (int)tempd;
						//for graph
						int direction = (int)(Math.Atan2(deltay, deltax) * PhysicsCounter.ratial);
                        // The exit direction is the angle of the last step, raised to at least 2.9
                        // × ratial, and its strength is the last step's length cut to 70%.
                        if(direction< 2.9f * PhysicsCounter.ratial)
                        {
                            direction = (int)(2.9f * PhysicsCounter.ratial);
                        }
						balls.force.setup(direction, (int)Math.Sqrt(deltax * deltax + deltay * deltay));
						balls.force.setQuantity((int)(balls.force.quantity * 0.7));
						balls.regularInteraction(null);
						balls.status = 2;
						return;
					}
					// 9025 is 95² and 4489 is 67², so x stays on an ellipse centred at (250, 95):
					// tempa 0 gives x 317, meeting the lane, and tempa 91 gives about 269.
					tempb = Math.Sqrt((1.0 - tempa * tempa / 9025.0) * 4489.0);
					balls.x = (int)((tempb + 250.0) * PhysicsCounter.ratial);
					deltax = (double)balls.x - tempc;
					deltay = (double)balls.y - tempd;
					// A downward step means the ball failed to clear the curve; it turns to d180
					// and becomes status 4.
					if (deltay < 0.0)
					{
						balls.force.setDirection(PhysicsCounter.d180);
						balls.status = 4;
					}
				}
			}
			else if (balls.status == 2)
			{
				balls.addForce(gravity);
				balls.regularInteraction(barriers);
				// Reaching the top-right corner ends the shot as 5; falling below −210 starts hole
				// selection.
				if (balls.x > 274f * PhysicsCounter.ratial && balls.y > 152f * PhysicsCounter.ratial)
				{
					balls.status = 5;
				}
				if(balls.y < -210f * PhysicsCounter.ratial)
				{
					balls.status = 7;
				}
			}
			else if (balls.status == 4)
			{
				// Falling back: below the lane bottom it resets and ends as 6, in the lane x is
				// pinned again, and above it the ball moves among barriers with no exit test
				// besides the tick limit.
				if (balls.y <= -280f * PhysicsCounter.ratial)
				{
					balls.x = (int)(317f * PhysicsCounter.ratial);
					balls.y = (int)(-275f * PhysicsCounter.ratial);
					balls.status = 6;
				}
				else if (balls.y < 95f * PhysicsCounter.ratial)
				{
					balls.addForce(gravity);
					balls.x = (int)(317f * PhysicsCounter.ratial);
					balls.regularInteraction(null);
				}
				else
				{
					balls.addForce(gravity);
					balls.regularInteraction(barriers);
				}
			}
			else if (balls.status == 3)
			{
				pathEnd(3);
			}
			else if (balls.status == 5)
			{
				pathEnd(5);
			}
			else if (balls.status == 6)
			{
				pathEnd(6);
			}
			else if (balls.status == 7)
			{
				balls.addForce(gravity);
				balls.regularInteraction(barriers);
				// A hole is chosen only on the first status-7 tick: x must lie in one of 16
				// windows about 31 apart, otherwise the shot ends as 5.
				if (balls.decideHole > 15)
				{
					if (balls.x > -192f * PhysicsCounter.ratial && balls.x < -180f * PhysicsCounter.ratial)
					{
						balls.decideHole = 0;
					}
					else if (balls.x > -160f * PhysicsCounter.ratial && balls.x < -150f * PhysicsCounter.ratial)
					{
						balls.decideHole = 1;
					}
					else if (balls.x > -129f * PhysicsCounter.ratial && balls.x < -119f * PhysicsCounter.ratial)
					{
						balls.decideHole = 2;
					}
					else if (balls.x > -98f * PhysicsCounter.ratial && balls.x < -88f * PhysicsCounter.ratial)
					{
						balls.decideHole = 3;
					}
					else if (balls.x > -66f * PhysicsCounter.ratial && balls.x < -56f * PhysicsCounter.ratial)
					{
						balls.decideHole = 4;
					}
					else if (balls.x > -35f * PhysicsCounter.ratial && balls.x < -25f * PhysicsCounter.ratial)
					{
						balls.decideHole = 5;
					}
					else if (balls.x > -4f * PhysicsCounter.ratial && balls.x < 6f * PhysicsCounter.ratial)
					{
						balls.decideHole = 6;
					}
					else if (balls.x > 27f * PhysicsCounter.ratial && balls.x < 37f * PhysicsCounter.ratial)
					{
						balls.decideHole = 7;
					}
					else if (balls.x > 58f * PhysicsCounter.ratial && balls.x < 68f * PhysicsCounter.ratial)
					{
						balls.decideHole = 8;
					}
					else if (balls.x > 89f * PhysicsCounter.ratial && balls.x < 99f * PhysicsCounter.ratial)
					{
						balls.decideHole = 9;
					}
					else if (balls.x > 121f * PhysicsCounter.ratial && balls.x < 131f * PhysicsCounter.ratial)
					{
						balls.decideHole = 10;
					}
					else if (balls.x > 152f * PhysicsCounter.ratial && balls.x < 162f * PhysicsCounter.ratial)
					{
						balls.decideHole = 11;
					}
					else if (balls.x > 183f * PhysicsCounter.ratial && balls.x < 193f * PhysicsCounter.ratial)
					{
						balls.decideHole = 12;
					}
					else if (balls.x > 215f * PhysicsCounter.ratial && balls.x < 225f * PhysicsCounter.ratial)
					{
						balls.decideHole = 13;
					}
					else if (balls.x > 246f * PhysicsCounter.ratial && balls.x < 256f * PhysicsCounter.ratial)
					{
						balls.decideHole = 14;
					}
					else if (balls.x > 277f * PhysicsCounter.ratial && balls.x < 287f * PhysicsCounter.ratial)
					{
						balls.decideHole = 15;
					}
					else
					{
						balls.status = 5;
						return;
					}
				}
				else
				{
					// Once a hole is chosen, x snaps to its centre each tick so the ball drops
					// straight.
					if (balls.decideHole == 0)
					{
						balls.x = (int)(-188f * PhysicsCounter.ratial);
					}
					else if (balls.decideHole == 1)
					{
						balls.x = (int)(-156f * PhysicsCounter.ratial);
					}
					else if (balls.decideHole == 2)
					{
						balls.x = (int)(-125f * PhysicsCounter.ratial);
					}
					else if (balls.decideHole == 3)
					{
						balls.x = (int)(-94f * PhysicsCounter.ratial);
					}
					else if (balls.decideHole == 4)
					{
						balls.x = (int)(-62f * PhysicsCounter.ratial);
					}
					else if (balls.decideHole == 5)
					{
						balls.x = (int)(-31f * PhysicsCounter.ratial);
					}
					else if (balls.decideHole == 6)
					{
						balls.x = (int)(0f * PhysicsCounter.ratial);
					}
					else if (balls.decideHole == 7)
					{
						balls.x = (int)(31f * PhysicsCounter.ratial);
					}
					else if (balls.decideHole == 8)
					{
						balls.x = (int)(62f * PhysicsCounter.ratial);
					}
					else if (balls.decideHole == 9)
					{
						balls.x = (int)(93f * PhysicsCounter.ratial);
					}
					else if (balls.decideHole == 10)
					{
						balls.x = (int)(125f * PhysicsCounter.ratial);
					}
					else if (balls.decideHole == 11)
					{
						balls.x = (int)(156f * PhysicsCounter.ratial);
					}
					else if (balls.decideHole == 12)
					{
						balls.x = (int)(187f * PhysicsCounter.ratial);
					}
					else if (balls.decideHole == 13)
					{
						balls.x = (int)(219f * PhysicsCounter.ratial);
					}
					else if (balls.decideHole == 14)
					{
						balls.x = (int)(250f * PhysicsCounter.ratial);
					}
					else if (balls.decideHole == 15)
					{
						balls.x = (int)(281f * PhysicsCounter.ratial);
					}
				}
                // Reaching −276 lands the ball, and status 3 sends it to be recorded.
                if (balls.y < -276f * PhysicsCounter.ratial)
				{
                    balls.y = (int)(-276f* PhysicsCounter.ratial);
					balls.status = 3;
				}
			}
			// Any shot running past 1200 ticks is abandoned as status 5.
			if (restrictTick > 1200)
			{
				balls.status = 5;
			}
		}
	}

	/// <summary>
	/// 作球到達時的狀態，做目標數量計算。只能覆寫
	/// </summary>
	/// <param name="status">狀態</param>
	public virtual void pathEnd(int status)
	{
		if (status == 6)
		{
		}
		else if (status == 3)
		{
			// Each force is shot once, so a hole never records the same force twice.
			if (this.force0[this.balls.decideHole].Count < this.setLimit)
			{
				this.force0[this.balls.decideHole].Add(this.force);
			}
			// When every hole is full the sweep stops here with the ball still hooked; threadRun
			// false keeps phyTick from running again.
			bool flag = true;
			for (int i = 0; i < this.force0.Length; i++)
			{
				flag &= (this.force0[i].Count == this.setLimit);
			}
			if (flag)
			{
				this.threadRun = false;
				return;
			}
		}
		// Unhooking stops phyTick from moving the ball until hitBall re-hooks it for the next
		// force.
		balls.hooked = false;
		balls.status = 1024;
		balls.decideHole = 1024;
		// Forces run from the from value to the to value inclusive, one shot each: 100 to 102
		// gives three shots.
		if (force < to)
		{
			force++;
			hitBall(force);
		}
		else
		{
			this.threadRun = false;
		}
	}

	/// <summary>
    /// 進洞。只能覆寫，為無用方法
	/// </summary>
	/// <param name="holeNumber">進球的洞號</param>
	public virtual void inHole(int holeNumber)
	{
	}

    /// <summary>
    /// 觸碰洞。為無用方法
    /// </summary>
    /// <param name="holeNumber">觸碰的洞號</param>
    public void touchHole(int holeNumber)
	{
	}

    /// <summary>
    /// 觸碰棒銷。為無用方法
    /// </summary>
    /// <param name="pinNumber">棒銷號碼</param>
    public void touchPin(int pinNumber)
	{
	}

	/// <summary>
	/// 洞中引力。為無用方法
	/// </summary>
	public void holeGravity()
	{
	}

    /// <summary>
    /// 觸碰邊線。為無用方法
    /// </summary>
    public void touchLine()
	{
	}
}
}
