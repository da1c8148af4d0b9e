/*
 * Builds Evrolia and Dalnetia game objects by hand, sets their fields as their scenes hold them,
 * then drives them with frames, clicks and server messages, and checks what the reels, counters,
 * history texts and purse show. Most builders create their root inactive and switch it on only
 * once every field is wired, so the components wake with their references set; prefab templates
 * sit under separate inactive Prefabs roots. Round tests enter through EvroliaEntered or
 * DalnetiaGame, send the spin with the bet, and answer with a result body; a round counts as over
 * once the client sends a body starting with 23. The reel helpers find a cell by its local y, so
 * they only give a sprite once a bar has stopped on its rows.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;
using static Games.Tests.TableScene;
using static Games.Tests.SlotScene;

namespace Games.Tests
{
    // Dalnetia and Evrolia parts as their scenes hold them (Game29: Game29Tests).
    public class DalnetiaEvroliaTests : ServerTests
    {
        // the score counter: digits Num1..7 under NumberShow/Nums (placed 60 up), flying to EndPoint
        private static Evrolia.ScoreMgr ScoreCounter(GameObject parent)
        {
            // The counter is built inactive and switched on only at the end, so ScoreMgr wakes
            // with Nums, EndPoint and the sprite prefix already set.
            GameObject go = Child(parent, "Score");
            go.SetActive(false);
            GameObject nums = Child(Child(go, "NumberShow"), "Nums");
            // This is the digits' rest position. The cascade test checks that Nums is back at (0,
            // 60, 0) after the score has flown.
            nums.transform.localPosition = new Vector3(0, 60, 0);
            for (int i = 1; i <= 7; i++)
            {
                // Seven digit sprites, Num1 to Num7, each 40 wide. The count-up test reads Num1 as
                // the units digit.
                Child(nums, "Num" + i).AddComponent<UISprite>().width = 40;
            }
            Evrolia.ScoreMgr score = go.AddComponent<Evrolia.ScoreMgr>();
            score.Nums = nums;
            score.EndPoint = Child(go, "EndPoint").transform;
            // EndPoint lies 300 below the counter's origin. After the move, the test only needs
            // the digits below 0, on their way there.
            score.EndPoint.localPosition = new Vector3(0, -300, 0);
            score.m_sScoreName = "num_";
            go.SetActive(true);
            return score;
        }

        private static Evrolia.SoundMgr EvroliaSounds()
        {
            // Evrolia tests build this before any game object, with 40 clip slots that all stay
            // null.
            Evrolia.SoundMgr sounds = new GameObject("SoundMgr").AddComponent<Evrolia.SoundMgr>();
            sounds.m_Sounds = new AudioClip[40];
            return sounds;
        }

        [Fact]
        public void Evrolia_ScoreCounter_CountsUpUnitsFirst_ThenFliesToTheEndPoint()
        {
            EvroliaSounds();
            Evrolia.ScoreMgr score = ScoreCounter(new GameObject("Root"));
            // One frame runs after the counter wakes, before any score is set.
            Frames(1);

            score.SetScore(1234);
            score.StartShow();
            // At most 300 frames run, stopping as soon as the count-up reports done. If it has not
            // finished by then, the next assert fails.
            for (int i = 0; i < 300 && !score.IsRunOver_Add(); i++)
            {
                Frames(1);
            }
            Assert.True(score.IsRunOver_Add());
            Transform nums = score.Nums.transform;
            // 1234 fills the digits units first: Num1 shows num_4, Num2 num_3, Num3 num_2 and Num4
            // num_1.
            Assert.Equal("num_4", nums.Find("Num1").GetComponent<UISprite>().spriteName);
            Assert.Equal("num_3", nums.Find("Num2").GetComponent<UISprite>().spriteName);
            Assert.Equal("num_2", nums.Find("Num3").GetComponent<UISprite>().spriteName);
            Assert.Equal("num_1", nums.Find("Num4").GetComponent<UISprite>().spriteName);

            // The move starts only after the count-up. Twenty frames are enough for IsRunOver_Move
            // and for Nums to drop below 0, toward EndPoint at -300.
            score.SetScoreMove();
            Frames(20);
            Assert.True(score.IsRunOver_Move());
            Assert.True(nums.localPosition.y < 0);
        }

        // Evrolia's reels: 5 bars of 3 icons (an icon and its base badge), 150 apart
        private static SlotMgr Slot(GameObject parent)
        {
            // Bar count, icon count and 150-pixel size fix the grid at 5 columns and 3 rows, 150
            // apart. ReelIcon and ReelBase rely on that spacing.
            GameObject slotGo = Child(parent, "Slot");
            SlotMgr slot = slotGo.AddComponent<SlotMgr>();
            slot.BarCount = 5;
            slot.IconCount = 3;
            slot.IconWidth = 150;
            slot.IconHeight = 150;
            // Sprite names are this prefix plus a two-digit icon number, as the tests build them:
            // icon 4 is icon_04.
            slot.IconName = "icon_";
            slot.IconsIndex = new int[] { 0, 1, 2, 3, 4, 5 };
            Child(slotGo, "ObjBar");
            // The cell template has its own Prefabs root, with Icon and Base sprite children.
            // ReelIcon and ReelBase look these children up by name.
            GameObject icon = Child(new GameObject("Prefabs"), "SlotIcon");
            Child(icon, "Icon").AddComponent<UISprite>();
            Child(icon, "Base").AddComponent<UISprite>();
            slot.m_Icon = icon;
            return slot;
        }

        // the 15 pay lines drawn over the reels (no direction arrows)
        private static Public.UILinesMgr Lines(GameObject parent)
        {
            // Built inactive, so UILinesMgr wakes only after its private unit and panel fields and
            // its line data are set.
            GameObject go = Child(parent, "Lines");
            go.SetActive(false);
            Child(go, "DirPanel").AddComponent<UIPanel>();
            GameObject prefabs = Child(go, "LinePrefabs");
            // The template root stays inactive, so the Unit and Panel templates never show by
            // themselves.
            prefabs.SetActive(false);
            GameObject panel = Child(prefabs, "Panel");
            // 750 by 450 matches the reel area: 5 columns and 3 rows of 150-pixel cells.
            panel.AddComponent<UIPanel>().baseClipRegion = new Vector4(0, 0, 750, 450);
            Public.UILinesMgr lines = go.AddComponent<Public.UILinesMgr>();
            // m_Unit and m_Panel are filled by field name through Set rather than by assignment.
            Set(lines, "m_Unit", Child(prefabs, "Unit"));
            Set(lines, "m_Panel", panel);
            lines.m_LineAtlas = new GameObject("LineAtlas").AddComponent<UIAtlas>();
            lines.m_LineData = new TextAsset[15];
            // Fifteen data assets, one per pay line, named Line01 to Line15 by the "00" format (i
            // = 0 gives Line01).
            for (int i = 0; i < 15; i++)
            {
                // Every line gets the same five comma-separated values, one per column.
                lines.m_LineData[i] = new TextAsset(System.Text.Encoding.UTF8.GetBytes("1,1,1,1,1"));
                lines.m_LineData[i].name = "Line" + (i + 1).ToString("00");
            }
            // No right-side line data: the array is empty.
            lines.m_LineData_R = new TextAsset[0];
            lines.m_sLinesName = "line";
            go.SetActive(true);
            return lines;
        }

        // Evrolia's root as the scene holds it (under the session frame's root, if given): 5 reel bars of 3 icons,
        // control bar, win animations and counters
        private static Evrolia.GameRoot Evrolia(GameObject parent = null)
        {
            // With no parent, the root stands alone, as in the bonus test; otherwise it becomes a
            // child named Evrolia.
            GameObject go = parent == null ? new GameObject("Evrolia") : Child(parent, "Evrolia");
            // Inactive until the end, so every component under it wakes with its fields wired.
            go.SetActive(false);
            Evrolia.GameRoot game = go.AddComponent<Evrolia.GameRoot>();
            game.m_GameControl = Control(go);
            // The bonus below is given the same SlotStopTick of 5.
            game.SlotStopTick = 5;

            game.m_Slot = Slot(go);

            GameObject aniGo = Child(go, "GameAni");
            game.m_GameAni = aniGo.AddComponent<Public.GameAni>();
            GameObject frameGo = Child(go, "FrameAni");
            game.m_FrameAni = frameGo.AddComponent<Evrolia.FrameAni>();
            // The root and the slot share one FrameAni, so both work on the same masks and frames.
            game.m_Slot.m_FrameAni = game.m_FrameAni;
            game.m_SlotBarFrame = new GameObject[5];
            game.m_LinePoint = new GameObject[15];
            // Fifteen cells, one per reel position (5 columns x 3 rows, numbered row by row).
            // Icon, mask, frame and line point i all belong to cell i; the cascade test reads mask
            // 0, mask 6 and line point 0.
            for (int i = 0; i < 15; i++)
            {
                game.m_GameAni.m_Icons[i] = Child(aniGo, "Icon" + i).AddComponent<UISprite>();
                game.m_FrameAni.m_Masks[i] = Child(frameGo, "Mask" + i);
                game.m_FrameAni.m_Frames[i] = Child(frameGo, "Frame" + i).AddComponent<UISprite>();
                game.m_LinePoint[i] = Child(go, "LinePoint" + i);
            }
            // One frame per column. The bonus-icon test watches frames 1, 2 and 4.
            for (int i = 0; i < 5; i++)
            {
                game.m_SlotBarFrame[i] = Child(go, "BarFrame" + i);
            }
            // Lines, win show, score counter and history are built by their helpers under the
            // still-inactive root.
            game.m_LinesMgr = Lines(go);
            game.m_WinShow = WinShow(go);
            game.m_Score = ScoreCounter(go);
            GameObject particleGo = Child(go, "Particle");
            // The particle manager and its ParticleSystem sit on one object, with Coins, Plane and
            // Target children, as in the coin test.
            game.m_ParticleEffect = particleGo.AddComponent<Evrolia.ParticleMgr>();
            game.m_ParticleEffect.m_ParticleSys = particleGo.AddComponent<ParticleSystem>();
            game.m_ParticleEffect.m_Particle = Child(particleGo, "Coins");
            game.m_ParticleEffect.m_Plane = Child(particleGo, "Plane");
            GameObject comboGo = Child(go, "Combo");
            game.m_Combo = comboGo.AddComponent<Evrolia.ComboMgr>();
            game.m_Combo.m_Number = Child(comboGo, "Number").AddComponent<UILabel>();
            game.m_ParticleEffect.m_tmTarget = Child(particleGo, "Target").transform;
            game.m_HistoricalInfo = History(go);
            // The bonus gets the root's own slot, control bar, animations, counter, particles and
            // combo. Its respins therefore play on the main reels, and its score lands in the same
            // control bar, as the respin test checks.
            game.m_BonusGame = Bonus(go, game.m_Slot, game.m_GameControl, game.m_GameAni, game.m_FrameAni, game.m_Score, game.m_ParticleEffect, game.m_Combo);
            // Switching the root on wakes everything under it at once.
            go.SetActive(true);
            return game;
        }

        // the respin bonus over the same reels, animations and counters
        private static Evrolia.BonusGame Bonus(GameObject parent, SlotMgr slot, Public.CGameControlMgr control, Public.GameAni ani,
            Evrolia.FrameAni frame, Evrolia.ScoreMgr score, Evrolia.ParticleMgr particle, Evrolia.ComboMgr combo)
        {
            // Not made inactive itself: it is built under the root, which is still inactive, and
            // wakes with it.
            GameObject go = Child(parent, "BonusGame");
            Evrolia.BonusGame bonus = go.AddComponent<Evrolia.BonusGame>();
            bonus.SlotStopTick = 5;
            bonus.m_Slot = slot;
            bonus.m_GameControl = control;
            bonus.m_GameAni = ani;
            bonus.m_FrameAni = frame;
            bonus.m_Score = score;
            bonus.m_ParticleEffect = particle;
            bonus.m_Combo = combo;
            GameObject itemsGo = Child(go, "BounsAni");
            bonus.m_BounsAni = itemsGo.AddComponent<NewGameData.BounsAni>();
            // Fifteen bonus items, one per reel cell, each a sprite with its BonusIconAni.
            for (int i = 0; i < 15; i++)
            {
                GameObject item = Child(itemsGo, "Item" + i);
                item.AddComponent<UISprite>();
                bonus.m_BounsAni.m_Items[i] = item.AddComponent<Evrolia.BonusIconAni>();
            }
            bonus.m_MsgInto = Child(go, "MsgInto").AddComponent<TweenAlpha>();
            bonus.m_MsgGameOver = Child(go, "MsgGameOver").AddComponent<TweenAlpha>();
            GameObject roundGo = Child(go, "Round");
            bonus.m_BonusRound = roundGo.AddComponent<Evrolia.BonusRoundMgr>();
            // The round-number template has its own Prefabs root: a 40-wide sprite, named with the
            // round_ prefix.
            bonus.m_BonusRound.m_NumberPrefab = Child(new GameObject("Prefabs"), "Number");
            bonus.m_BonusRound.m_NumberPrefab.AddComponent<UISprite>().width = 40;
            bonus.m_BonusRound.NumberName = "round_";
            bonus.m_BonusRound.m_FreeSpin = Child(roundGo, "FreeSpin").AddComponent<UISprite>();
            GameObject baseGo = Child(go, "IconBase");
            bonus.m_BonusIconBase = baseGo.AddComponent<Evrolia.BonusIconBase>();
            // The base badge template is a Base sprite and a Shine child, under its own Prefabs
            // root.
            GameObject baseUnit = Child(new GameObject("Prefabs"), "BaseUnit");
            Child(baseUnit, "Base").AddComponent<UISprite>();
            Child(baseUnit, "Shine");
            bonus.m_BonusIconBase.m_BaseUnit = baseUnit;
            // Three backgrounds for the main game and three for the bonus, each a sprite.
            bonus.m_BG = new UISprite[3];
            bonus.m_BonusBG = new UISprite[3];
            for (int i = 0; i < 3; i++)
            {
                bonus.m_BG[i] = Child(go, "BG" + i).AddComponent<UISprite>();
                bonus.m_BonusBG[i] = Child(go, "BonusBG" + i).AddComponent<UISprite>();
            }
            bonus.m_IntoEffect = Child(go, "IntoEffect");
            bonus.m_FireEffect = Child(go, "FireEffect");
            bonus.m_RoundEffect = Child(go, "RoundEffect");
            bonus.m_GameOverEffect = Child(go, "GameOverEffect");
            bonus.m_3DFire = Child(go, "3DFire");
            return bonus;
        }

        // the icon a stopped bar shows on a row (rows lie 150 apart, the top row at +150)
        private static string ReelIcon(SlotMgr slot, int column, int row)
        {
            // Rows are matched by local y: row 0 at +150, row 1 at 0, row 2 at -150, within half a
            // pixel. A running bar, or a row with no cell on it, gives null.
            foreach (Transform cell in slot.m_BarList[column].transform)
            {
                if (System.Math.Abs(cell.localPosition.y - (150 - row * 150)) < 0.5f)
                {
                    // Only the Icon child's sprite is read; the Base badge is read by ReelBase.
                    return cell.Find("Icon").GetComponent<UISprite>().spriteName;
                }
            }
            return null;
        }

        // XMain on the server stand-in, the lobby, and Evrolia entered through its session frame on 5017: machine 7, the icons
        private Evrolia.GameRoot EvroliaEntered(int money, byte[] icons)
        {
            StartXMain();
            MessageBox();
            TableScene.Lobby(money);
            EvroliaSounds();
            // Game 17, with Evrolia as the builder. The enter body is the three header bytes
            // followed by the 15 start icons.
            return EnterGame(17, Evrolia, Bytes(new byte[] { 0x0B, 0, 7 }, icons));
        }

        [Fact]
        public void Evrolia_SpinARound_NoMoneyRefused_BetSent_ReelsStopOnTheResult()
        {
            // enter: the icons come bottom row first
            Evrolia.GameRoot game = EvroliaEntered(500, new byte[] { 0, 1, 2, 3, 4, 5, 0, 1, 2, 3, 4, 5, 0, 1, 2 });
            Assert.Equal(7, game.m_GameControl.machineNo);
            // The start icons fill the bottom row first. icons[0] = 0 lands on column 0, row 2
            // (the bottom), and icons[10] = 4 on column 0, row 0 (the top).
            Assert.Equal("icon_00", ReelIcon(game.m_Slot, 0, 2));
            Assert.Equal("icon_04", ReelIcon(game.m_Slot, 0, 0));

            // a bet of 1000 with 500 in the purse: message 32, nothing sent
            game.m_GameControl.totalBetValue = 1000;
            // With 1000 against a purse of 500, the message box shows and the purse stays at 500.
            game.OnClickSpin();
            Assert.True(UIMsgBox.IsShow());
            Assert.Equal(500, global::Lobby.BasicInfo.Money);

            global::Lobby.BasicInfo.Money = 10000;
            // With 10000, the spin sends [20, 10], the bet divided by 100. The purse drops by the
            // bet at once: 10000 - 1000 = 9000.
            game.OnClickSpin();
            Assert.True(m_Server.Expect(5017, new byte[] { 20, 10 }, 3000));
            Assert.Equal(9000, global::Lobby.BasicInfo.Money);

            // the result: money 9000, score 0, one board without a line
            byte[] board = { 0, 1, 2, 3, 4, 0, 1, 2, 3, 5, 0, 1, 2, 3, 4 };
            // Result body: 20, the purse (4 bytes), the score (4 bytes), then the 15 board icons.
            m_Server.Send(5017, Bytes(new byte[] { 20 }, Int(9000, 4), Int(0, 4), board));
            // The round counts as over once the client has sent a body starting with 23. The limit
            // of 8000 covers the reels spinning and stopping.
            Assert.True(RunUntil(delegate { return m_Server.ReceivedBodies(5017).Exists(delegate (byte[] b) { return b[0] == 23; }); }, 8000));
            for (int i = 0; i < 15; i++)
            {
                // Unlike the enter icons, the round's board fills the top row first. board[i] is
                // column i % 5, row i / 5, so board[7] is column 2, row 1.
                Assert.Equal("icon_" + board[i].ToString("00"), ReelIcon(game.m_Slot, i % 5, i / 5));
            }
            Assert.Equal(0, game.m_GameControl.scoreValue);
            Assert.Equal(9000, global::Lobby.BasicInfo.Money);
        }

        [Fact]
        public void Evrolia_History183And184_CountersAndRows_NextDayWaitsForTheRoundsEnd()
        {
            Evrolia.GameRoot game = EvroliaEntered(10000, new byte[15]);
            // 183: 7 no-bonus counters (2 bytes), then from 15 the rows: bonus, rounds (2 bytes), total bet, score (4 bytes) x 6
            List<byte> body = new List<byte> { 183 };
            // Seven counters of 2 bytes each, values 5 to 11, fill bytes 1 to 14, so the rows
            // start at byte 15.
            for (int i = 0; i < 7; i++)
            {
                body.AddRange(Int(5 + i, 2));
            }
            body.AddRange(Game14Tests.Rows(1));
            Deliver(5017, body.ToArray());
            // Counter 0 is 5 and counter 6 is 5 + 6 = 11. The bonus and score texts come from
            // Game14Tests.Rows(1).
            Assert.Equal("5", HistoryText(game.m_HistoricalInfo, "NoBonusRounds/txtNoBonusRound0"));
            Assert.Equal("11", HistoryText(game.m_HistoricalInfo, "NoBonusRounds/txtNoBonusRound6"));
            Assert.Equal("1", HistoryText(game.m_HistoricalInfo, "Bonus/txtBonus0"));
            Assert.Equal("705", HistoryText(game.m_HistoricalInfo, "Score/txtScore5"));

            // 184 (the next day's rows) during a round waits for its end; the round, without bonus, counts up counter 0
            game.m_GameControl.totalBetValue = 1000;
            // A round is started before 184 arrives, so the next day's rows reach the game
            // mid-round.
            game.OnClickSpin();
            Assert.True(m_Server.Expect(5017, new byte[] { 20, 10 }, 3000));
            body = new List<byte> { 184 };
            body.AddRange(Game14Tests.Rows(0));
            Deliver(5017, body.ToArray());
            // Still 1, because the 184 rows are held while the round runs.
            Assert.Equal("1", HistoryText(game.m_HistoricalInfo, "Bonus/txtBonus0"));
            m_Server.Send(5017, Bytes(new byte[] { 20 }, Int(9000, 4), Int(0, 4), new byte[] { 0, 1, 2, 3, 4, 0, 1, 2, 3, 5, 0, 1, 2, 3, 4 }));
            Assert.True(RunUntil(delegate { return m_Server.ReceivedBodies(5017).Exists(delegate (byte[] b) { return b[0] == 23; }); }, 8000));
            // Once the client sends 23, the held rows apply (bonus 0, score 700). The round
            // without bonus has added one to counter 0: 5 + 1 = 6.
            Assert.Equal("0", HistoryText(game.m_HistoricalInfo, "Bonus/txtBonus0"));
            Assert.Equal("700", HistoryText(game.m_HistoricalInfo, "Score/txtScore0"));
            Assert.Equal("6", HistoryText(game.m_HistoricalInfo, "NoBonusRounds/txtNoBonusRound0"));
        }

        [Fact]
        public void Dalnetia_AttackEvents_FlySwords_ThenTheFinalBlowEnds()
        {
            // Built inactive, so CAnimatorMgr wakes with its animators, effects and swords set.
            GameObject go = new GameObject("Animators");
            go.SetActive(false);
            Dalnetia.CAnimatorMgr mgr = go.AddComponent<Dalnetia.CAnimatorMgr>();
            mgr.m_aniMan = Child(go, "Man").AddComponent<Animator>();
            // Events come through the man's listener; the test calls onAniEvent directly, where an
            // animation event would.
            CAniEventListener man = mgr.m_aniMan.gameObject.AddComponent<CAniEventListener>();
            mgr.m_aniWoman = Child(go, "Woman").AddComponent<Animator>();
            mgr.m_aniWoman.gameObject.AddComponent<CAniEventListener>();
            mgr.m_aniSword = Child(go, "Sword").AddComponent<Animator>();
            mgr.m_aniWood = Child(go, "Wood").AddComponent<Animator>();
            mgr.m_aniWoodHit = Child(go, "WoodHit").AddComponent<Animator>();
            mgr.m_goAttackEffect = Child(go, "AttackEffect");
            mgr.m_goBigAttackEffect = Child(go, "BigAttackEffect");
            mgr.m_goBigHitEffect = Child(go, "BigHitEffect");
            mgr.m_goHitEffect = Child(go, "HitEffect");
            mgr.m_aryGoSwordOut = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                mgr.m_aryGoSwordOut[i] = Child(go, "Sword" + i);
                // The three flying swords start hidden.
                mgr.m_aryGoSwordOut[i].SetActive(false);
            }
            int ended = 0;
            // Counts the manager's end events; the final blow must fire exactly one.
            mgr.m_funEndEvent += delegate { ended++; };
            go.SetActive(true);
            // One frame runs after waking, before the first event.
            SlotScene.Frames(1);

            // the animation's "fire3" event: each sword flies out after 10-50 ticks, and hides at x 25
            man.onAniEvent("fire3");
            bool[] seen = new bool[3];
            // Eighty frames run, recording whether each sword was ever active. With flights
            // starting 10 to 50 ticks in, all three must have flown and hidden again by the end.
            for (int f = 0; f < 80; f++)
            {
                SlotScene.Frames(1);
                for (int i = 0; i < 3; i++)
                {
                    seen[i] |= mgr.m_aryGoSwordOut[i].activeSelf;
                }
            }
            for (int i = 0; i < 3; i++)
            {
                Assert.True(seen[i]);
                Assert.False(mgr.m_aryGoSwordOut[i].activeSelf);
                // Each hidden sword was left at x 25 or beyond.
                Assert.True(mgr.m_aryGoSwordOut[i].transform.localPosition.x >= 25f);
            }

            // "final": the big hit, the woman falls when the player wins, the end event fires
            mgr._bWin = true;
            // The win flag is set before the final event, since the woman falls only when the
            // player wins.
            man.onAniEvent("final");
            Assert.Equal(1, ended);
            Assert.True(mgr.m_goBigHitEffect.activeSelf);
            Assert.False(mgr.m_aniWoman.gameObject.activeSelf);
        }

        [Fact]
        public void Dalnetia_HelpPages_OneVisible_CyclingBothWays()
        {
            GameObject go = new GameObject("Help");
            go.SetActive(false);
            Dalnetia.CHelpPage help = go.AddComponent<Dalnetia.CHelpPage>();
            help.m_aryTexPage = new UITexture[3];
            for (int i = 0; i < 3; i++)
            {
                help.m_aryTexPage[i] = Child(go, "Page" + i).AddComponent<UITexture>();
                // All pages start transparent; waking is what shows page 0.
                help.m_aryTexPage[i].alpha = 0;
            }
            go.SetActive(true);
            // woken: page 0 shown, the panel closed
            Assert.False(go.activeSelf);
            Assert.Equal(1f, help.m_aryTexPage[0].alpha);

            // The switch opens the closed panel again.
            help.onClickSwitchHelp();
            Assert.True(go.activeSelf);
            // Going back from page 0 wraps to page 2, the last one.
            help.onClickMinusPage();
            Assert.Equal(1f, help.m_aryTexPage[2].alpha);
            Assert.Equal(0f, help.m_aryTexPage[0].alpha);
            // Three steps forward from page 2 go 0, 1, 2, ending where they began, with page 1
            // hidden again.
            help.onClickAddPage();
            help.onClickAddPage();
            help.onClickAddPage();
            Assert.Equal(1f, help.m_aryTexPage[2].alpha);
            Assert.Equal(0f, help.m_aryTexPage[1].alpha);
            // setClose switches the panel off.
            help.setClose();
            Assert.False(go.activeSelf);
        }

        // a Dalnetia reel side: the manager with 5 bars of 4 (left) or 12 (right) cells and their effects
        private static Dalnetia.CBarManager BarSide(GameObject parent, string name, bool right, GameObject prefabs)
        {
            GameObject go = Child(parent, name);
            Dalnetia.CBarManager mgr = go.AddComponent<Dalnetia.CBarManager>();
            mgr.m_atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
            // Twelve icon sprite names, s0 to s11, so a cell showing icon n has sprite sn, as
            // AssertReels expects.
            mgr.m_arySName = new string[12];
            for (int i = 0; i < 12; i++)
            {
                mgr.m_arySName[i] = "s" + i;
            }
            // Twenty-four line sprite names in two sets of 12: i = 13 gives line1_1.
            mgr.m_arySLineName = new string[24];
            for (int i = 0; i < 24; i++)
            {
                mgr.m_arySLineName[i] = "line" + i / 12 + "_" + i % 12;
            }
            mgr.m_tmEffectPanel = Child(go, "EffectPanel").transform;
            // Both sides share one inactive prefab root, where the effect and unit templates are
            // found by name.
            mgr.m_prefabSlotEffect = prefabs.transform.Find("SlotEffect").gameObject;
            for (int i = 0; i < 5; i++)
            {
                GameObject barGo = Child(go, "Bar" + i);
                Dalnetia.CBarUnit bar = barGo.AddComponent<Dalnetia.CBarUnit>();
                bar.m_prefabsSlotUnit = prefabs.transform.Find("SlotUnit").gameObject;
                // Left bars hold 4 cells and right bars 12, so one round fills 5 x 4 + 5 x 12 = 80
                // icons.
                bar.m_iUnitConut = right ? 12 : 4;
                // 100-pixel cells match CellSprite's default row height.
                bar.m_iWidth = 100;
                bar.m_iHeight = 100;
                bar.m_fRunSpeed = 60;
                bar.m_fSpeedUp = 1.5f;
                bar.m_fSlowDown = 0.5f;
                bar.m_fPowerDown = 0.8f;
                bar.m_bRight = right;
                // Each bar gets a Flash child with its own sprite.
                bar.m_goFlash = Child(barGo, "Flash");
                bar.m_goFlash.AddComponent<UISprite>();
                mgr.m_listBarUnit.Add(bar);
            }
            return mgr;
        }

        private static GameObject DalnetiaPrefabs()
        {
            GameObject prefabs = new GameObject("Prefabs");
            // The template root stays inactive, so SlotUnit and SlotEffect never wake as
            // templates.
            prefabs.SetActive(false);
            GameObject unit = Child(prefabs, "SlotUnit");
            unit.AddComponent<UISprite>();
            unit.AddComponent<Dalnetia.CSlotUnit>();
            GameObject effect = Child(prefabs, "SlotEffect");
            Dalnetia.CSlotEffect se = effect.AddComponent<Dalnetia.CSlotEffect>();
            // Four effect animations, each a sprite with a CSpriteAni named by its prefix (such as
            // Free_) and 4 frames. The tests find the Free and Bonus children by these names.
            foreach (string n in new string[] { "WildA", "WildB", "Free", "Bonus" })
            {
                GameObject a = Child(effect, n);
                a.AddComponent<UISprite>();
                Dalnetia.CSpriteAni ani = a.AddComponent<Dalnetia.CSpriteAni>();
                ani.m_strName = n + "_";
                ani.m_iFrameCount = 4;
            }
            se.m_aniWildA = effect.transform.Find("WildA").GetComponent<Dalnetia.CSpriteAni>();
            se.m_aniWildB = effect.transform.Find("WildB").GetComponent<Dalnetia.CSpriteAni>();
            se.m_aniFreeGame = effect.transform.Find("Free").GetComponent<Dalnetia.CSpriteAni>();
            se.m_aniBonusGame = effect.transform.Find("Bonus").GetComponent<Dalnetia.CSpriteAni>();
            return prefabs;
        }

        // the sprite a stopped bar shows on a row (row 0 at 0)
        private static string CellSprite(Public.CBarUnit bar, int row, int height = 100)
        {
            // Only children carrying a CSlotUnit count as cells, so Flash is skipped. Rows lie at
            // y = -row x height: with 100, row 3 is at -300; with 132 (the bonus bars), row 3 is
            // at -396.
            foreach (Transform cell in bar.transform)
            {
                if (cell.GetComponent<Public.CSlotUnit>() != null && System.Math.Abs(cell.localPosition.y + row * height) < 0.5f)
                {
                    return cell.GetComponent<UISprite>().spriteName;
                }
            }
            // Null when no cell sits on that row, for example while the bar is still running.
            return null;
        }

        // Dalnetia's dual reel machine as the scene holds it (woken unless under a sleeping parent), with its finish handler
        private static Dalnetia.CSlotBarMachine DualMachine(Dalnetia.CSlotBarMachine.FUNDEF_FinishEvent onFinish, GameObject parent = null)
        {
            // The sound player is made first, on its own object; the refused-bet test reads it
            // through CSoundPlayer._instance.
            new GameObject("Sound").AddComponent<Dalnetia.CSoundPlayer>();
            GameObject prefabs = DalnetiaPrefabs();
            // With no parent, the machine stands alone, as in the wild test; DalnetiaGame puts it
            // under its root.
            GameObject go = parent == null ? new GameObject("Machine") : Child(parent, "Machine");
            // Inactive while both sides and the finish handler are wired.
            go.SetActive(false);
            Dalnetia.CSlotBarMachine machine = go.AddComponent<Dalnetia.CSlotBarMachine>();
            machine.m_barMgrLeft = BarSide(go, "Left", false, prefabs);
            machine.m_barMgrRight = BarSide(go, "Right", true, prefabs);
            // Adding a null handler leaves the event unchanged, as when DalnetiaGame passes none.
            machine.m_funFinish += onFinish;
            go.SetActive(true);
            // One frame runs after waking, before the caller uses the machine.
            SlotScene.Frames(1);
            return machine;
        }

        // 80 reel icons (left 5x4 bar by bar, then right 5x12) from 3..9: no line picture, no wild
        private static byte[] DalnetiaIcons(int shift)
        {
            // 80 icons = 5 x 4 left cells + 5 x 12 right cells. Each value is 3 + (i + shift) % 7,
            // so 3 to 9; with shift 3, icon 0 is 6 and icon 4 is 3.
            byte[] icons = new byte[80];
            for (int i = 0; i < 80; i++)
            {
                icons[i] = (byte)(3 + (i + shift) % 7);
            }
            return icons;
        }

        private static void AssertReels(Dalnetia.CSlotBarMachine machine, byte[] icons)
        {
            for (int i = 0; i < 80; i++)
            {
                // The first 20 icons go to the left side, bar by bar: i = 6 is left bar 1, row 2.
                // i = 25 is right cell 5, which is bar 0, row 5.
                Public.CBarManager side = i < 20 ? (Public.CBarManager)machine.m_barMgrLeft : machine.m_barMgrRight;
                int cell = i < 20 ? i : i - 20;
                int count = i < 20 ? 4 : 12;
                Assert.Equal("s" + icons[i], CellSprite(side.m_listBarUnit[cell / count], cell % count));
            }
        }

        // Dalnetia's scene (game 44): the session frame around its root with the control bar (whose spin the scene
        // also hands to the root), history, dual reels and bonus game; it joins 5044, the server's 0x0B enters seat 7
        private Dalnetia.GameRoot DalnetiaGame(int money, byte[] icons)
        {
            StartXMain();
            MessageBox();
            TableScene.Lobby(money);
            return EnterGame(44, delegate (GameObject scene)
            {
                // Control bar, history, dual machine and bonus game all go under the GameRoot
                // child.
                GameObject go = Child(scene, "GameRoot");
                Dalnetia.GameRoot root = go.AddComponent<Dalnetia.GameRoot>();
                root.m_GameControl = Control(go);
                // The play button's click also reaches the root's OnClickSpin, added by method
                // name.
                SlotGameScene.Get<UIButton>(root.m_GameControl, "m_btnPlay").onClick.Add(new EventDelegate(root, "OnClickSpin"));
                root.m_HistoricalInfo = History(go);
                // The machine gets no finish handler here.
                root.m_SlotMachine = DualMachine(null, go);
                root.m_BonusGame = DalnetiaBonus(go, root);
                // SlotStopTick is 10 here, against Evrolia's 5.
                root.SlotStopTick = 10;
                return root;
            }, Bytes(new byte[] { 0x0B, 0, 7 }, icons));
        }

        // the bet as the control bar's bet button leaves it (its own job), then a click on its spin: [20, bet/100] is sent
        private void DalnetiaSpin(Dalnetia.GameRoot root, int bet)
        {
            // The bet is set on the control bar directly and the play button enabled; then a click
            // is sent through UICamera.Notify.
            root.m_GameControl.totalBetValue = bet;
            root.m_GameControl.setBtnPlayEnabled(true);
            UICamera.Notify(SlotGameScene.Get<UIButton>(root.m_GameControl, "m_btnPlay").gameObject, "OnClick", null);
            // The server must receive [20, bet / 100]: a bet of 1000 gives [20, 10], and 100 gives
            // [20, 1].
            Assert.True(m_Server.Expect(5044, new byte[] { 20, (byte)(bet / 100) }, 3000));
        }

        // the round reaches the reels (their first bar stops), then frames run until the control bar is free again
        private bool DalnetiaRound(Dalnetia.GameRoot root, int frames, System.Action eachFrame = null)
        {
            // First waits for the left side's bar 0 to stop, which shows the round has reached the
            // reels.
            Assert.True(RunUntil(delegate { return !root.m_SlotMachine.m_barMgrLeft.m_listBarUnit[0].isRun(); }, 3000));
            // Then runs up to the given number of frames until the play button is enabled again,
            // calling eachFrame before each check. The result says whether that happened in time.
            return SlotScene.FramesUntil(delegate
            {
                eachFrame?.Invoke();
                return SlotGameScene.Get<UIButton>(root.m_GameControl, "m_btnPlay").isEnabled;
            }, frames);
        }

        [Fact]
        public void Dalnetia_EntersOn5044_SpinSendsTheBet_TheServersRoundStopsTheReelsOnItsIcons()
        {
            byte[] start = DalnetiaIcons(0);
            Dalnetia.GameRoot root = DalnetiaGame(10000, start);
            Assert.Equal(7, root.m_GameControl.machineNo);
            AssertReels(root.m_SlotMachine, start);

            // 183: 7 no-bonus counters (2 bytes) from byte 1, then the history from byte 15
            byte[] history = new byte[15 + 12 + 12 + 24 + 24];
            // 87 bytes: 15 header bytes plus 12 + 12 + 24 + 24 history bytes, all zero except the
            // type and counter 0.
            history[0] = 183;
            // Counter 0 is bytes 1 and 2. Setting byte 2 alone to 4 gives the text 4, so the high
            // byte comes first.
            history[2] = 4;
            m_Server.Send(5044, history);
            Assert.True(RunUntil(delegate { return HistoryText(root.m_HistoricalInfo, "NoBonusRounds/txtNoBonusRound0") == "4"; }, 3000));

            // The bet leaves the purse before the result: 10000 - 1000 = 9000.
            DalnetiaSpin(root, 1000);
            Assert.Equal(9000, global::Lobby.BasicInfo.Money);

            // the round: money 9050, the reels win 50, their 80 icons
            byte[] icons = DalnetiaIcons(3);
            // The result's purse of 9050 is 9000 plus the reels' win of 50.
            m_Server.Send(5044, Bytes(new byte[] { 20 }, Int(9050, 4), Int(50, 4), icons));
            Assert.True(DalnetiaRound(root, 600));
            Assert.True(m_Server.Expect(5044, new byte[] { 23 }, 3000));
            AssertReels(root.m_SlotMachine, icons);
            Assert.Equal(9050, global::Lobby.BasicInfo.Money);
            // The round's 50 goes to history score 0, and counter 0 goes from 4 to 5.
            Assert.Equal("50", HistoryText(root.m_HistoricalInfo, "Score/txtScore0"));
            Assert.Equal("5", HistoryText(root.m_HistoricalInfo, "NoBonusRounds/txtNoBonusRound0"));
        }

        [Fact]
        public void Dalnetia_RefusedBet_Shows390_ThenTheServerSendsThePlayerBackToTheSelector()
        {
            Dalnetia.GameRoot root = DalnetiaGame(10000, DalnetiaIcons(0));
            DalnetiaSpin(root, 1000);

            // 21 refuses the bet: a message box shows, the play and bet buttons go off, back is
            // allowed, and spin loop 1 keeps playing.
            m_Server.Send(5044, new byte[] { 21 });
            Assert.True(RunUntil(delegate { return UIMsgBox.IsShow(); }, 3000));
            Assert.False(SlotGameScene.Get<UIButton>(root.m_GameControl, "m_btnPlay").isEnabled);
            Assert.False(SlotGameScene.Get<UIButton>(root.m_GameControl, "m_btnBet").isEnabled);
            Assert.True(global::Lobby.BasicInfo.BackEnabled);
            Assert.True(Dalnetia.CSoundPlayer._instance.m_aryLoop[1].isPlaying);

            // 0x0C: the game is left; the spin sound stops
            m_Server.Send(5044, new byte[] { 0x0C });
            // The session frame is the root's parent. Its machine selector coming back shows that
            // the player has left the game.
            GameFramework frame = root.transform.parent.GetComponent<GameFramework>();
            Assert.True(RunUntil(delegate { return frame.machineSelector.gameObject.activeSelf; }, 3000));
            Assert.False(root.gameObject.activeSelf);
            Assert.False(Dalnetia.CSoundPlayer._instance.m_aryLoop[1].isPlaying);
        }

        [Fact]
        public void Dalnetia_RoundWithAFreeIcon_ItsCellGetsTheFreeEffect()
        {
            Dalnetia.GameRoot root = DalnetiaGame(10000, DalnetiaIcons(0));
            DalnetiaSpin(root, 1000);

            // the round: a free icon at left cell 0
            byte[] icons = DalnetiaIcons(3);
            // The free icon at index 0 is left bar 0, row 0, whose effect is child 0 of the left
            // effect panel.
            icons[0] = Dalnetia.GameRoot.FreeIconIndex;
            m_Server.Send(5044, Bytes(new byte[] { 20 }, Int(9000, 4), Int(0, 4), icons));
            Assert.True(DalnetiaRound(root, 600));
            Transform panel = root.m_SlotMachine.m_barMgrLeft.m_tmEffectPanel;
            Assert.True(panel.GetChild(0).gameObject.activeSelf);
            Assert.True(panel.GetChild(0).Find("Free").gameObject.activeSelf);
            // Cell 1 holds no free icon, so its effect stays hidden.
            Assert.False(panel.GetChild(1).gameObject.activeSelf);
        }

        [Fact]
        public void Dalnetia_AllWildLeftBar_TurnsTheMatchingRightBarWild()
        {
            int finished = 0;
            // A standalone machine; the handler counts finished rounds.
            Dalnetia.CSlotBarMachine machine = DualMachine(delegate { finished++; });

            // left bar 1 is all wild (icon 2)
            int[] targets = new int[80];
            for (int i = 0; i < 80; i++)
            {
                // Indices 4 to 7 are left bar 1 (bar = i / 4), all icon 2, the wild. Every other
                // cell is 3 + i % 7, so never 2.
                targets[i] = (i >= 4 && i < 8) ? 2 : 3 + i % 7;
            }
            machine.play(targets);
            // The bars stop on their own after 10 ticks; up to 900 frames run until the finish
            // handler fires.
            machine.setAutoStopTick(10);
            for (int f = 0; f < 900 && finished == 0; f++)
            {
                SlotScene.Frames(1);
            }

            Assert.Equal(1, finished);
            for (int row = 0; row < 12; row++)
            {
                // Right bar 1, matching the wild left bar 1, shows s2 on all 12 rows. Right bar 0
                // keeps its own targets, row r showing targets[20 + r].
                Assert.Equal("s2", CellSprite(machine.m_barMgrRight.m_listBarUnit[1], row));
                Assert.Equal("s" + targets[20 + row], CellSprite(machine.m_barMgrRight.m_listBarUnit[0], row));
            }
        }

        // a reel cell's base badge sprite (its alpha shows it)
        private static UISprite ReelBase(SlotMgr slot, int column, int row)
        {
            // Same row rule as ReelIcon, but returns the Base badge sprite itself, so the caller
            // can read its name and alpha.
            foreach (Transform cell in slot.m_BarList[column].transform)
            {
                if (System.Math.Abs(cell.localPosition.y - (150 - row * 150)) < 0.5f)
                {
                    return cell.Find("Base").GetComponent<UISprite>();
                }
            }
            return null;
        }

        [Fact]
        public void Evrolia_BonusRespin_ScoresTheLine_ExplodesDown_ThenEnds()
        {
            EvroliaSounds();
            Evrolia.GameRoot game = Evrolia();
            Evrolia.BonusGame bonus = game.m_BonusGame;
            int ended = 0;
            int iconsBack = 0;
            // One frame runs after waking; then the end and icons-back handlers are hooked in and
            // counted.
            SlotScene.Frames(1);
            bonus.onBonusEnd = delegate { ended++; };
            bonus.onIconsBack = delegate { iconsBack++; };

            // one respin: a line of three 0s in the middle row (cell 6 with base x2), refilled without a line
            int[] lineBoard = { 1, 2, 3, 4, 5, 0, 0, 0, 4, 5, 2, 3, 4, 5, 1 };
            // The refill has no line: its middle row reads 2, 3, 4.
            int[] refill = { 1, 2, 3, 4, 5, 2, 3, 4, 4, 5, 2, 3, 4, 5, 1 };
            int[] extra = new int[15];
            // Cell 6 (column 1, row 1, in the middle of the line) carries the x2 base.
            extra[6] = 2;
            NewGameData.BonusRound respin = new NewGameData.BonusRound();
            respin.m_Round.Add(new Evrolia.NewGameData.LineResult(lineBoard, extra, 10));
            respin.m_Round.Add(new Evrolia.NewGameData.LineResult(refill, null, 10));
            // Three 0s pay 5 times bet 10, which is 50, doubled by the x2 base to 100.
            Assert.Equal(100, respin.m_Round[0].m_iScore);
            bool[] bonusCells = new bool[15];
            // The bonus cells are 0, 7 and 14.
            bonusCells[0] = bonusCells[7] = bonusCells[14] = true;
            bonus.SetBonus(new List<NewGameData.BonusRound> { respin }, bonusCells, 1);

            int frames = 0;
            bool badge = false;
            // Up to 2000 frames run until the bonus ends, watching cell 6's badge for BaseX2 at
            // full alpha.
            while (ended == 0 && frames < 2000)
            {
                SlotScene.Frames(1);
                frames++;
                UISprite b = ReelBase(bonus.m_Slot, 1, 1);
                badge |= b != null && b.spriteName == "BaseX2" && b.alpha == 1f;
            }

            Assert.Equal(1, ended);
            Assert.Equal(1, iconsBack);
            Assert.True(badge);
            // The bonus scored into the root's own control bar, as Evrolia wired it.
            Assert.Equal(100, bonus.m_GameControl.scoreValue);
            for (int i = 0; i < 15; i++)
            {
                // After the explosion, the board is the refill, top row first.
                Assert.Equal("icon_" + refill[i].ToString("00"), ReelIcon(bonus.m_Slot, i % 5, i / 5));
            }
        }

        private static UISprite SpriteChild(GameObject parent, string name)
        {
            return Child(parent, name).AddComponent<UISprite>();
        }

        private static Dalnetia.CSpriteAni SpriteAni(GameObject parent, string name)
        {
            // A child carrying both a sprite and a CSpriteAni.
            GameObject go = Child(parent, name);
            go.AddComponent<UISprite>();
            return go.AddComponent<Dalnetia.CSpriteAni>();
        }

        // Dalnetia's bonus game as the scene holds it under the root: 3 bars of 4, 8 stages with their number reels,
        // 25 lines, 12 boss cells
        private static Dalnetia.CBonusGame DalnetiaBonus(GameObject parent, Dalnetia.GameRoot root)
        {
            GameObject prefabs = new GameObject("Prefabs");
            // The template root stays inactive, so the slot cell, number cell, monster group and
            // monster unit never wake as templates.
            prefabs.SetActive(false);
            GameObject slotUnit = Child(prefabs, "SlotUnit");
            slotUnit.AddComponent<UISprite>();
            slotUnit.AddComponent<Public.CSlotUnit>();
            GameObject numberUnit = Child(prefabs, "NumberUnit");
            numberUnit.AddComponent<UILabel>();
            numberUnit.AddComponent<Dalnetia.CNumberSlot>();
            GameObject monsGroup = Child(prefabs, "MonsGroup");
            // The monster group template holds five Mons children.
            for (int i = 0; i < 5; i++)
            {
                Child(monsGroup, "Mons" + i);
            }
            GameObject monsUnit = Child(prefabs, "MonsUnit");
            monsUnit.AddComponent<UIWidget>();
            // Each monster unit moves with a 0.2 tween and has Shadow and Icon children.
            TweenTransform tween = monsUnit.AddComponent<TweenTransform>();
            tween.duration = 0.2f;
            Child(monsUnit, "Shadow");
            Child(monsUnit, "Icon").AddComponent<UISprite>();

            GameObject go = Child(parent, "BonusGame");
            // Inactive until the end, so CBonusGame wakes with every reference set.
            go.SetActive(false);
            go.AddComponent<UIWidget>();
            Dalnetia.CBonusGame bonus = go.AddComponent<Dalnetia.CBonusGame>();
            bonus.p_GameRoot = root;
            // the 3 bonus bars of 4 cells
            GameObject barsGo = Child(go, "Bars");
            bonus.m_barMgr = barsGo.AddComponent<Public.CBarManager>();
            // Sixteen bonus sprite names, b0 to b15, so a bonus cell holding n shows bn.
            bonus.m_barMgr.m_arySName = new string[16];
            for (int i = 0; i < 16; i++)
            {
                bonus.m_barMgr.m_arySName[i] = "b" + i;
            }
            for (int i = 0; i < 3; i++)
            {
                Public.CBarUnit bar = Child(barsGo, "Bar" + i).AddComponent<Public.CBarUnit>();
                bar.m_prefabsSlotUnit = slotUnit;
                bar.m_iUnitConut = 4;
                // 132-pixel cells, so CellSprite is called with height 132 for these bars.
                bar.m_iWidth = 132;
                bar.m_iHeight = 132;
                bar.m_fRunSpeed = 60;
                bar.m_fSpeedUp = 1.5f;
                bar.m_fSlowDown = 0.5f;
                bar.m_fPowerDown = 0.8f;
                bonus.m_barMgr.m_listBarUnit.Add(bar);
            }
            // the 8 stages' number reels (2^level x 10), running until stopped
            GameObject numbersGo = Child(go, "Numbers");
            bonus.m_NumSlotMgr = numbersGo.AddComponent<Dalnetia.CNumberSlotManger>();
            for (int i = 0; i < 8; i++)
            {
                Dalnetia.CNumberSlotBar bar = Child(numbersGo, "Number" + i).AddComponent<Dalnetia.CNumberSlotBar>();
                bar.m_prefabsSlotUnit = numberUnit;
                bar.m_iUnitConut = 3;
                bar.m_iWidth = 80;
                bar.m_iHeight = 40;
                bar.m_iAutoStopTick = -1;
                // This 10 is the x 10 in each stage's 2^level x 10, so level 2 gives 40.
                bar.m_iBASE_BONUS = 10;
                bar.m_fRunSpeed = 30;
                bar.m_fSpeedUp = 1.5f;
                bar.m_fSlowDown = 0.5f;
                bar.m_fPowerDown = 0.8f;
                bonus.m_NumSlotMgr.m_listBarUnit.Add(bar);
            }
            bonus.m_aryGoStageUnit = new GameObject[8];
            bonus.m_arySpriteBurst = new Dalnetia.CSpriteAni[8];
            // Each stage has a SpriteReel animation and a StageNum with two digit sprites; its
            // burst animation lies on the bonus root.
            for (int i = 0; i < 8; i++)
            {
                GameObject stage = Child(go, "Stage" + i);
                SpriteAni(stage, "SpriteReel");
                GameObject num = Child(stage, "StageNum");
                num.AddComponent<UIWidget>();
                SpriteChild(num, "SpriteNum0");
                SpriteChild(num, "SpriteNum1");
                bonus.m_aryGoStageUnit[i] = stage;
                bonus.m_arySpriteBurst[i] = SpriteAni(go, "Burst" + i);
            }
            GameObject lineGo = Child(go, "BonusLine");
            // Twenty-five pay lines, Line0 to Line24, all hidden at first; the bonus test watches
            // Line3 come on.
            for (int l = 0; l < 25; l++)
            {
                Child(lineGo, "Line" + l).SetActive(false);
            }
            bonus.m_bonusLine = lineGo.AddComponent<Dalnetia.CBonusLine>();
            // The FuZhou template sits under the inactive prefab root.
            bonus.m_bonusLine.m_prefabFuZhou = Child(prefabs, "FuZhou");
            bonus.m_penalEffect = Child(go, "Effect");
            GameObject scoreGo = Child(go, "ScoreNumber");
            bonus.m_scoreNumber = scoreGo.AddComponent<Dalnetia.CScoreNumber>();
            bonus.m_scoreNumber.m_label = scoreGo.AddComponent<UILabel>();
            bonus.m_scoreNumber.m_iShowTick = 10;
            bonus.m_aryGoVSUnit = new GameObject[12];
            // Twelve VS cells, each with an orb, an icon animation, a burst animation and a
            // loseFuZhou group of up and down pieces.
            for (int i = 0; i < 12; i++)
            {
                GameObject vs = Child(go, "VS" + i);
                vs.AddComponent<UIWidget>();
                Child(vs, "SpriteOrb").AddComponent<UIWidget>();
                SpriteAni(vs, "SpriteIcon");
                SpriteAni(vs, "SpriteBurst");
                GameObject lose = Child(vs, "loseFuZhou");
                lose.AddComponent<UIWidget>();
                Child(lose, "SpriteFuZhouUp");
                Child(lose, "SpriteFuZhouDown");
                bonus.m_aryGoVSUnit[i] = vs;
            }
            bonus.m_aniLoseBurst = SpriteAni(go, "LoseBurst");
            bonus.m_spriteGameOver = SpriteChild(go, "GameOver");
            bonus.m_spriteWord_VS = SpriteChild(go, "WordVS");
            bonus.m_spriteUWin = SpriteChild(go, "YouWin");
            bonus.m_widgetBoss = Child(go, "Boss").AddComponent<UIWidget>();
            bonus.m_widgetBar = Child(go, "BarWidget").AddComponent<UIWidget>();
            bonus.m_widgetChar = Child(go, "Char").AddComponent<UIWidget>();
            bonus.m_tmMan = Child(go, "Man").transform;
            bonus.m_tmWoman = Child(go, "Woman").transform;
            // The monster templates are handed over last, before activation.
            bonus.p_prefabMonsGroup = monsGroup;
            bonus.p_prefabMonsCatchUnit = monsUnit;
            go.SetActive(true);
            return bonus;
        }

        [Fact]
        public void Dalnetia_ARoundCarryingTheBonus_MonstersFillAStage_NumberReelPays_ThenTheBossFightWins()
        {
            Dalnetia.GameRoot root = DalnetiaGame(10000, DalnetiaIcons(0));
            Dalnetia.CBonusGame bonus = root.m_BonusGame;
            // Starts at -1 so that an end event carrying 0 can be told apart from none.
            int ended = -1;
            bonus.m_funEndEvent += delegate (int money) { ended = money; };
            // A bet of 100 sends [20, 1].
            DalnetiaSpin(root, 100);

            // the reels (a bonus icon at right cell 5), then one bonus round: bar cells 8 + i % 4 with a boss at cell 5;
            // line 3 (cells 1, 5, 9, 13, 17) carries monsters to stage 1 (level 2: 40); over money 500
            byte[] icons = DalnetiaIcons(3);
            // Index 25 is right cell 5 (25 - 20), so child 5 of the right effect panel should show
            // the Bonus effect.
            icons[25] = Dalnetia.GameRoot.BonusIconIndex;
            byte[] cells = new byte[16];
            for (int i = 0; i < 16; i++)
            {
                // The cells cycle 8, 9, 10, 11; only cells 4 to 15 stand on the 3 bars of 4.
                cells[i] = (byte)(8 + i % 4);
            }
            // Cell 4 + 5 = 9 is bar cell 5 (bar 1, row 1), which holds the boss.
            cells[4 + 5] = Dalnetia.GameRoot.BonusGameOverIndex;
            byte[] levels = { 0, 2, 0, 0, 0, 0, 0, 0 };
            // Body: 20, purse 14450, the reels' win of 50, the 80 icons, one bonus round, its 16
            // cells, 8 stage levels, the line bytes and the over money of 500.
            m_Server.Send(5044, Bytes(new byte[] { 20 }, Int(14450, 4), Int(50, 4), icons, new byte[] { 1 }, cells, levels,
                new byte[] { 1, 3, 1, 1, 5, 9, 13, 17 }, Int(500, 4)));
            bool lineShown = false;
            // Line3 may show only briefly, so it is checked on every frame of the round.
            Assert.True(DalnetiaRound(root, 3000, delegate { lineShown |= bonus.m_bonusLine.transform.Find("Line3").gameObject.activeSelf; }));
            Assert.True(m_Server.Expect(5044, new byte[] { 23 }, 3000));

            // The end event passed 0.
            Assert.Equal(0, ended);
            Assert.True(lineShown);
            Assert.True(root.m_SlotMachine.m_barMgrRight.m_tmEffectPanel.GetChild(5).Find("Bonus").GetComponent<UISprite>().alpha > 0);
            // the bonus bars stopped on the round's cells 4..15
            for (int i = 0; i < 12; i++)
            {
                // Bonus cell i of 12 is bar i / 4, row i % 4, showing cells[4 + i]; i = 5 is bar
                // 1, row 1, the boss.
                Assert.Equal("b" + cells[4 + i], CellSprite(bonus.m_barMgr.m_listBarUnit[i / 4], i % 4, 132));
            }
            // Stage 1 at level 2: 2^2 x 10 = 40.
            Assert.Equal(40, bonus.m_NumSlotMgr.getScoreByIndex(1));
            Assert.True(bonus.m_spriteGameOver.gameObject.activeSelf);
            // the reels' 50, 40 x count 1 x bet 1 x 100, then the over money
            Assert.Equal(4550, root.TotalGameMoney);
            // 50 + 4000 + 500 = 4550, and history score 0 shows the same sum.
            Assert.Equal("4550", HistoryText(root.m_HistoricalInfo, "Score/txtScore0"));
            Assert.Equal("1", HistoryText(root.m_HistoricalInfo, "Bonus/txtBonus0"));
            // The purse is the 14450 the server sent.
            Assert.Equal(14450, global::Lobby.BasicInfo.Money);

            // a second bonus in the same visit plays from its first round again
            DalnetiaSpin(root, 100);
            m_Server.Send(5044, Bytes(new byte[] { 20 }, Int(14450, 4), Int(50, 4), icons, new byte[] { 1 }, cells, levels,
                new byte[] { 1, 3, 1, 1, 5, 9, 13, 17 }, Int(500, 4)));
            Assert.True(DalnetiaRound(root, 3000, null));
            // Still 4550 after the second bonus, not 9100, so nothing carries over from the first.
            Assert.Equal(4550, root.TotalGameMoney);
        }

        [Fact]
        public void Evrolia_CascadeRound_LineScores_ExplodesDown_ThenTheNextBoardStands()
        {
            Evrolia.GameRoot game = EvroliaEntered(10000, new byte[15]);
            game.m_GameControl.totalBetValue = 1000;
            game.OnClickSpin();
            Assert.True(m_Server.Expect(5017, new byte[] { 20, 10 }, 3000));

            // round 1: three 0s on the middle line (5 x bet 10); round 2: the refilled board, no line
            byte[] first = { 1, 2, 3, 4, 5, 0, 0, 0, 4, 5, 2, 3, 4, 5, 1 };
            byte[] second = { 1, 2, 3, 4, 5, 2, 3, 4, 4, 5, 2, 3, 4, 5, 1 };
            // Body: 20, purse 9050, win 50, then the first board and the refilled one.
            m_Server.Send(5017, Bytes(new byte[] { 20 }, Int(9050, 4), Int(50, 4), first, second));
            bool masked = false;
            bool combo = false;
            bool lineDrawn = false;
            bool scored = false;
            // Each check also records what showed at some point during the round: the score of 50,
            // mask 0 on while mask 6 (in the line) stays off, combo 1, and line point 0.
            Assert.True(RunUntil(delegate
            {
                // 50 = 5 x bet 10 for the line of three 0s.
                scored |= game.m_GameControl.scoreValue == 50;
                masked |= game.m_FrameAni.m_Masks[0].activeSelf && !game.m_FrameAni.m_Masks[6].activeSelf;
                combo |= game.m_Combo.gameObject.activeSelf && game.m_Combo.m_Number.text == "1";
                lineDrawn |= game.m_LinePoint[0].activeSelf;
                return m_Server.ReceivedBodies(5017).Exists(delegate (byte[] b) { return b[0] == 23; });
            }, 10000));

            Assert.True(masked);
            Assert.True(combo);
            Assert.True(lineDrawn);
            // the round's score went to the score box, then ran into the purse; the score's digits are back where the scene put them
            Assert.True(scored);
            // The digits flew toward EndPoint and came back to the (0, 60, 0) set by ScoreCounter.
            Assert.Equal(new Vector3(0, 60, 0), game.m_Score.Nums.transform.localPosition);
            for (int i = 0; i < 15; i++)
            {
                // The board that stands is the second one, top row first.
                Assert.Equal("icon_" + second[i].ToString("00"), ReelIcon(game.m_Slot, i % 5, i / 5));
            }
            // 9050 = 10000 - 1000 + 50.
            Assert.Equal(9050, global::Lobby.BasicInfo.Money);
        }

        [Fact]
        public void Evrolia_ThreeBonusIcons_StopWithExpectation_PlayTheRespins_ThenTheRoundEnds()
        {
            Evrolia.GameRoot game = EvroliaEntered(10000, new byte[15]);
            game.m_GameControl.totalBetValue = 1000;
            game.OnClickSpin();
            Assert.True(m_Server.Expect(5017, new byte[] { 20, 10 }, 3000));

            // bonus icons (10) in columns 0, 1 and 2: the reels after column 1 stop with expectation;
            // one respin: a line of three 0s (100 with the base x2), then the refill; then the board again
            byte[] board = { 10, 10, 2, 3, 4, 0, 1, 10, 3, 4, 0, 1, 2, 3, 4 };
            byte[] lineBoard = { 1, 2, 3, 4, 5, 0, 0, 0, 4, 5, 2, 3, 4, 5, 1 };
            byte[] refill = { 1, 2, 3, 4, 5, 2, 3, 4, 4, 5, 2, 3, 4, 5, 1 };
            byte[] extra = new byte[15];
            extra[6] = 2;
            // Body: 20, purse 9100, win 100, the board (icon 10 at 0, 1 and 7, that is columns 0,
            // 1 and 2), the bytes 1 and 2, the respin's line board and its bases, the refill with
            // 15 zero bytes, then the board again.
            Deliver(5017, Bytes(new byte[] { 20 }, Int(9100, 4), Int(100, 4), board, new byte[] { 1, 2 }, lineBoard, extra, refill, new byte[15], board));

            bool expectation = false;
            bool bonusIcons = false;
            bool scored = false;
            int ended = 0;
            // Counts the bonus's end; up to 3000 frames run until it fires.
            game.m_BonusGame.onBonusEnd += delegate { ended++; };
            for (int f = 0; f < 3000 && ended == 0; f++)
            {
                SlotScene.Frames(1);
                // The expectation shows as the frames on columns 2 and 4 lit while column 1's
                // frame stays off.
                expectation |= game.m_SlotBarFrame[2].activeSelf && game.m_SlotBarFrame[4].activeSelf && !game.m_SlotBarFrame[1].activeSelf;
                // A bonus icon 10 shows as icon_99, not icon_10.
                bonusIcons |= ReelIcon(game.m_Slot, 0, 0) == "icon_99";
                // 100 = 5 x bet 10 x base 2.
                scored |= game.m_GameControl.scoreValue == 100;
            }
            // The round still ends with the client's 23 after the bonus.
            Assert.True(RunUntil(delegate { return m_Server.ReceivedBodies(5017).Exists(delegate (byte[] b) { return b[0] == 23; }); }, 5000));

            Assert.True(expectation);
            Assert.True(bonusIcons);
            Assert.True(scored);
            Assert.Equal(1, ended);
            // the spent bonus icons stay on the board (nothing exploded)
            for (int i = 0; i < 15; i++)
            {
                // Cells holding icon 10 show icon_99; the rest show their board icon.
                Assert.Equal(board[i] == 10 ? "icon_99" : "icon_" + board[i].ToString("00"), ReelIcon(game.m_Slot, i % 5, i / 5));
            }
            // 9100 = 10000 - 1000 + 100.
            Assert.Equal(9100, global::Lobby.BasicInfo.Money);
        }

        [Fact]
        public void Evrolia_CoinParticles_ScaleWithTheWin_ThenFlyToTheTarget()
        {
            EvroliaSounds();
            GameObject go = new GameObject("Particle");
            // Inactive while the manager gets its system, children and target.
            go.SetActive(false);
            Evrolia.ParticleMgr coins = go.AddComponent<Evrolia.ParticleMgr>();
            coins.m_ParticleSys = go.AddComponent<ParticleSystem>();
            coins.m_Particle = Child(go, "Coins");
            coins.m_Plane = Child(go, "Plane");
            coins.m_tmTarget = Child(go, "Target").transform;
            // The target sits at world (100, -200), where the coins must gather.
            coins.m_tmTarget.position = new Vector3(100, -200, 0);
            coins.m_v2Vector = new Vector2(0.5f, 0.5f);
            coins.m_fTransTime = 3f;
            go.SetActive(true);
            Frames(1);

            // a small win: few slow coins; a big one: many, faster
            coins.PlayParticle(300);
            // A win of 300 caps the system at 10 particles. A win of 30000 raises it to 100, at an
            // emission rate of 100.
            Assert.Equal(10, coins.m_ParticleSys.maxParticles);
            coins.PlayParticle(30000);
            Assert.Equal(100, coins.m_ParticleSys.maxParticles);
            Assert.Equal(100f, coins.m_ParticleSys.emissionRate);
            Assert.True(coins.m_Particle.activeSelf);
            // The stub's Emit puts all 4 coins at the origin, so any move toward the target comes
            // from the manager.
            coins.m_ParticleSys.Emit(4);
            Frames(10);

            // the coins gather at the score box
            coins.MoveToTarget();
            // MoveToTarget drops the plane to y -1000.
            Assert.Equal(-1000f, coins.m_Plane.transform.localPosition.y);
            Frames(10);
            ParticleSystem.Particle[] flying = new ParticleSystem.Particle[4];
            // All 4 coins are still there, and each lies within 1 of (100, -200).
            Assert.Equal(4, coins.m_ParticleSys.GetParticles(flying));
            foreach (ParticleSystem.Particle coin in flying)
            {
                Assert.True(System.Math.Abs(coin.position.x - 100) < 1f && System.Math.Abs(coin.position.y + 200) < 1f, coin.position.ToString());
            }

            // Reset hides the coins and puts the plane back at y -240.
            coins.Reset();
            Assert.False(coins.m_Particle.activeSelf);
            Assert.Equal(-240f, coins.m_Plane.transform.localPosition.y);
        }
    }
}
