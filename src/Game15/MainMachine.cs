/*
 * Drives the 16 ball sprites and the shot sequence of one round. Each frame it copies positions
 * from world.syncBall into ballLocations and pushes them onto the sprites. Per-ball destination
 * holes are set from server data, and hitForce turns the player's force into a path force for the
 * armed ball and launches it through world. nextReady, ballInHole and fireFail move the queue
 * forward or re-arm a ball. ballInHoleEnd then picks the bar spin, a timed return animation or
 * processEnd. processEnd compares the hole hits seen on the client with the server's, reports any
 * mismatch and hands control to mother.gameEnd.
 */
using UnityEngine;
using System;

namespace Game15
{
    public class MainMachine : MonoBehaviour
    {
        public UISprite[] balls;
        /// <summary>
        /// Index of the ball that is currently armed or in flight, set by resetToHitAt.
        /// </summary>
        private int currentHitAt;
        /// <summary>
        /// A shared loop counter that several methods reuse as a field, so it holds no meaning
        /// between calls.
        /// </summary>
        private int tour;
        /// <summary>
        /// Set by resetToHitAt and cleared by hitForce, so each arming allows exactly one launch.
        /// </summary>
        private bool ballReady;
        public OrthWorld world;
        public HoleLightMachinaControler lightMachina;
        public BarMachina barMachina;

        /// <summary>
        /// Sprite-space positions indexed by ball. A y of exactly -276 marks a ball as sitting in a
        /// hole, which is what isAllBallInHole checks.
        /// </summary>
        private Vector2[] ballLocations = new Vector2[16];
        private Vector2[] buttonLocations = new Vector2[16];
        /// <summary>
        /// Destination hole per ball. 999 means none has been received, and any value above 15
        /// makes hitForce use a fixed weak shot.
        /// </summary>
        private int[] destinationHoles = new int[16];
        /// <summary>
        /// Count of fire messages sent this round; each message carries this count plus one.
        /// </summary>
        public int fireSequenceToServer;
        public GetPathForce path = new GetPathForce();
        public bool[] serverHitHole;
        public NormalGameMgr mother;

        // Use this for initialization
        void Start()
        {
            // Links the world back to this machine before the first reset.
            world.mother = this;
            resetToInitial();

            // Hole slots lie on one row at y -276, spaced about 31 units apart from x -188 to 282,
            // and resetToBallInHole reuses them.
            for (tour = 0; tour < 16; tour++)
                buttonLocations[tour].y = -276;
            buttonLocations[0].x = -188;
            buttonLocations[1].x = -157;
            buttonLocations[2].x = -126;
            buttonLocations[3].x = -94;
            buttonLocations[4].x = -63;
            buttonLocations[5].x = -32;
            buttonLocations[6].x = 0;
            buttonLocations[7].x = 31;
            buttonLocations[8].x = 62;
            buttonLocations[9].x = 94;
            buttonLocations[10].x = 125;
            buttonLocations[11].x = 156;
            buttonLocations[12].x = 187;
            buttonLocations[13].x = 219;
            buttonLocations[14].x = 250;
            buttonLocations[15].x = 282;
        }

        private int animateType;
        private int animateCount;

        // Update is called once per frame
        void Update()
        {
            // Sync comes first so the sprites show this frame's physics positions.
            world.syncBall(ballLocations);
            reflashAllPosition();
            if (animateType == 0) return;
            // Return animation timeline: the light comes on at frame 1, the bet is added as score
            // at frame 30, and processEnd runs at frame 60.
            if (animateType == 1)
            {
                animateCount++;
                if (animateCount == 1)
                {
                    lightMachina.returnLight.longKeepLight();
                }
                else if (animateCount == 30)
                {
                    // The amount returned equals the total bet, so a bet of 50 adds 50 to
                    // m_iFinalScore and to the controller's score.
                    int anwser = mother.controler.totalBetValue;
                    if (anwser > 0)
                    {
                        mother.m_iFinalScore += anwser;
						mother.controler.AddScore(anwser);
                    }
                }
                else if (animateCount == 60)
                {
                    processEnd();
                }
            }

        }


        /// <summary>
        /// Stacks all balls in the column at x 356, from y -275 upward in steps of 20 (ball 0 at
        /// -275, ball 15 at 25), and clears every destination.
        /// </summary>
        public void resetToInitial()
        {
            for (tour = 0; tour < 16; tour++)
            {
                ballLocations[tour].x = 356;
                ballLocations[tour].y = -275 + tour * 20;
                destinationHoles[tour] = 999;
            }
            reflashAllPosition();
    lightMachina.reset();
            fireSequenceToServer = 0;
        }

        /// <summary>
        /// Places ball hitAt at the launch point (317, -275) and shifts the waiting balls down.
        /// With hitAt 3, ball 4 moves to y -275 and ball 5 to -255, while balls 0 to 2 keep their
        /// positions.
        /// </summary>
        public void resetToHitAt(int hitAt)
        {
            currentHitAt = hitAt;
            ballLocations[currentHitAt].x = 317;
            ballLocations[currentHitAt].y = -275;
            if ( currentHitAt < 15)
            for (tour = currentHitAt+1; tour < 16; tour++)
            {
                ballLocations[tour].x = 356;
                ballLocations[tour].y = -275 + (tour-currentHitAt-1) * 20;
            }
            reflashAllPosition();
            // Arms hitForce for this ball.
            ballReady = true;
        }

        /// <summary>
        /// Ball i is moved to the slot of hole boles[i], so each entry must be 0 to 15 and there
        /// can be at most 16 entries.
        /// </summary>
        public void resetToBallInHole(int[] boles)
        {
            for (tour = 0; tour < boles.Length; tour++)
            {
                ballLocations[tour].x = buttonLocations[boles[tour]].x;
                ballLocations[tour].y = buttonLocations[boles[tour]].y;
            }
            reflashAllPosition();
        }

        private void reflashAllPosition()
        {
            for (tour = 0; tour < 16; tour++)
            {
                balls[tour].transform.localPosition = ballLocations[tour];
            }
        }

        private void ballHitEnd()
        {
        }
        public void processEnd()
        {
            // serverHitHole must already be set by the final ball packet, and both arrays need at
            // least 16 entries.
            bool moduleOkay = true;
            bool[] haveHited = lightMachina.holeHited;
            for (int i = 0; i < 16; i++)
            {
                moduleOkay &= (serverHitHole[i] == haveHited[i]);
            }
            // On a mismatch the log lists client hits, server hits, the client hole states and
            // each shot as ball-hole-force. Ball and hole are 1-based and two digits wide, and
            // force is padded to seven digits, so ball 0 to hole 4 with force 12345 reads
            // 01-05-0012345.
            if (!moduleOkay)
            {
                string DataOutput ="client Hole:  ";
                for (int i = 0; i < haveHited.Length; i++)
                {
                    DataOutput += haveHited[i] ? " true," : "false,";
                }
                DataOutput += "serverHitHole:";
                for (int i = 0; i < serverHitHole.Length; i++)
                {
                    DataOutput += serverHitHole[i] ? " true," : "false,";
                }
                DataOutput += "client HoleState:";
                for (int i = 0; i < lightMachina.m_aryHoleState.Length; i++)
                {
                    DataOutput += string.Format("{0},", lightMachina.m_aryHoleState[i]);
                }
                DataOutput += "BallShoot Info:";
                for (int i = 0; i < NormalGameMgr.m_listBallLog.Count; i++)
                {
                    CBallShootInfo ballinfo = NormalGameMgr.m_listBallLog[i];
                    DataOutput += string.Format("{0}-{1}-{2}, ",
                        (ballinfo.m_iBallNum+1).ToString("00"),
                        (ballinfo.m_iDestinationHoleNum+1).ToString("00"),
                        ballinfo.m_iForce.ToString("0000000"));
                }

                NormalGameMgr.m_sGameLog+=DataOutput;
                ErrorReport.SendDebugLog("Game15 ", "hitHole not allMatch", NormalGameMgr.m_sGameLog);
            }
            // gameEnd runs whether or not the check passed.
            mother.gameEnd();
        }


        public void setupBallDesitination(int ballIndex, int destination)
        {
            destinationHoles[ballIndex] = destination;
        }

        /// <summary>
        /// Ignored unless a ball has been armed by resetToHitAt.
        /// </summary>
        public void hitForce(float force)
        {
            if (!ballReady)
                return;
            else
                ballReady = false;
            // With no valid destination yet (such as 999), the ball gets a fixed 0.2 force on path
            // 0 and no shot is logged.
            if (destinationHoles[currentHitAt] > 15)
            {
                world.hitBall(path.getForce(0.2f, 0), currentHitAt);
            }
            else
            {
                try
                {
                    // The path object turns the player's raw force into the force for the chosen
                    // hole, and that value is what gets logged.
                    int real = path.getForce(force, destinationHoles[currentHitAt]);
                    world.hitBall(real
                        , currentHitAt);
                    NormalGameMgr.m_listBallLog.Add(new CBallShootInfo(currentHitAt, destinationHoles[currentHitAt], real));
                }
                catch (Exception e)
                {

                    // On any exception, a report is sent with the escaped player name, the force,
                    // currentHitAt and the whole destination table, and then
                    // XMain.instance.onErrorPacket is called. ballReady stays false.
                    string userinfo = string.Empty;
                    if (!string.IsNullOrEmpty(Lobby.BasicInfo.playerName))
                    {
                        userinfo += Environment.NewLine;
                        userinfo += "Player Name:";
                        userinfo += System.Uri.EscapeDataString(Lobby.BasicInfo.playerName);
                    }
                    string log = "force:" + force.ToString() + " destinationHolesLength:" + destinationHoles.Length + "  currentHitAt:" + currentHitAt;
                    log += "; destinationHoles value:";
                    for (int i = 0; i < destinationHoles.Length; i++)
                    {
                        log += destinationHoles[i] + ",";
                    }
                    log += ";";
                    ErrorReport.SendDebugLog("Game15 ", string.Format("{0} Log{1}:", userinfo, log), e.Message+","+e.StackTrace);
                    XMain.instance.onErrorPacket();
                }
            }
        }

        /// <summary>
        /// sequence is the index of the ball that just finished. For balls 0 to 14 it sends fire
        /// message [21, count+1, area], arms the next ball and lets mother start an auto pull if
        /// one is enabled. After ball 15 it calls ballHitEnd, which does nothing.
        /// </summary>
        public void nextReady(int sequence)
        {
            if (sequence < 15)
            {
                byte[] cast ={ (byte)21, (byte)(fireSequenceToServer + 1), selectArea() };
                GameNetworkMgr.Current.send(cast);
                fireSequenceToServer++;
                resetToHitAt(sequence + 1);

                mother.readyToHit();
            }
            else
            {
                ballHitEnd();
            }
        }

        public void ballInHole(int sequence, int hole)
        {
            // Only y is changed, to the -276 in-hole marker. The ball's x stays where it was until
            // resetToBallInHole runs.
            ballLocations[sequence].y = -276;
            balls[sequence].transform.localPosition = ballLocations[sequence];
            lightMachina.ballInHole(sequence, hole);
        }

        public bool isAllBallInHole()
        {
            for (int i = 0; i < ballLocations.Length; i++)
            {
                if (ballLocations[i].y != -276 ) return false;
            }
            return true;
        }

        /// <summary>
        /// The same ball is armed again, and no fire message is sent.
        /// </summary>
        public void fireFail(int sequence)
        {
            resetToHitAt(sequence);
            mother.readyToHit();
        }

        //=================================================
        public void ballInHoleEnd(bool needBar, bool needReturn)
        {
            if (needBar)
            {
                barMachina.startSpin();
				barMachina.setupResult();
            }
            else if (needReturn)
            {
                animateCount = 0;
                animateType = 1;
            }
            else
                processEnd();
        }


        /// <summary>
        /// Maps the first hole marked in suggestHole to an area from 1 to 11. Holes 0-1, 2-3,
        /// 10-11, 12-13 and 14-15 share areas 1, 2, 9, 10 and 11, while holes 4 to 9 get areas 3 to
        /// 8, so hole 7 gives 6.
        /// </summary>
        public byte selectArea()
        {
            for (int i = 0; i < lightMachina.suggestHole.Length; i++)
            {
                if (lightMachina.suggestHole[i])
                {
                    if (i == 0 || i == 1)
                        return 1;
                    else if (i == 2 || i == 3)
                        return 2;
                    else if (i == 4)
                        return 3;
                    else if (i == 5)
                        return 4;
                    else if (i == 6)
                        return 5;
                    else if (i == 7)
                        return 6;
                    else if (i == 8)
                        return 7;
                    else if (i == 9)
                        return 8;
                    else if (i == 10 || i == 11)
                        return 9;
                    else if (i == 12 || i == 13)
                        return 10;
                    else if (i == 14 || i == 15)
                        return 11;
                }
            }
            // With no suggested hole the area is 6, the same default that RcvGameStart sends.
            return 6;
        }

    }
}
