/*
 * Loads the textures, songs, sound cues and fonts the game uses, and resets game state for the
 * main menu and for each round. LoadContent fills the asset fields and leaves the music and growl
 * cues paused so later code can resume them. StartGame returns to the main menu (state 0) and can
 * discard save data. StartPlay builds a round from the levels1 entry for the current 1-based
 * level, reloads that level's backdrops, picks random weather and ends in state 1. loadUnlocks
 * picks menu textures by comparing saved scores with each level's bronze value, and the Guide
 * callbacks finish the storage, keyboard and message-box dialogs.
 */
namespace ValvaRio
{
    
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Runs once the graphics device exists. It needs soundBank and engCat already set, since
        /// it takes cues from one and sets volume on the other. levelTex2 needs at least 11 slots,
        /// unlock2 at least 10 and gameEnd at least 3, because the loops below index them without
        /// allocating.
        /// </summary>
        protected override void LoadContent()
        {
            this.spriteBatch = new Microsoft.Xna.Framework.Graphics.SpriteBatch(base.GraphicsDevice);
            // Guide calls elsewhere (storage selector, keyboard input, message box, IsTrialMode)
            // rely on a GamerServicesComponent being registered with the game.
            base.Components.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this));
            // Asset names are relative to the content root. ContentManager caches assets by name,
            // so fields that load the same name share one texture: bulletTex and type6 do, and so
            // do notUnlocked and notUnl1.
            this.edCtrl = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\editor controls");
            this.menCtrl1 = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\menu controls 1");
            this.menCtrl2 = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\menu controls 2");
            this.menCtrl3 = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\menu controls 3");
            this.splash = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\splash");
            this.menBac = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\menu back");
            this.av = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\av");
            this.avHit = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\av2");
            this.avArmour = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\avArmour");
            this.bulletTex = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\bullet");
            this.type0 = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\bomb");
            this.type1 = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\cricket");
            this.eyes = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\eyes");
            this.type2 = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\hat");
            this.type3 = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\tea");
            this.type4 = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\fBall");
            this.type5 = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\beer");
            this.type6 = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\bullet");
            this.line = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\guide");
            this.border = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\border");
            this.grid = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\grid");
            this.en = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\en");
            this.en2 = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\en2");
            this.puHeal = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\health");
            this.puBombs = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\bombs");
            this.puGMT = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\GMT");
            this.puArmour = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\armour");
            this.puStrike = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\strike");
            this.shadow = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\shadow");
            this.wheels = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\wheel");
            this.smoke = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\smoke");
            this.explosion = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\explosion");
            // Loaded here so the field has a value before any round starts; StartPlay later
            // replaces bg, back and back2 with the assets for the level being played.
            this.sails = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\Level1\\sails");
            this.dogIcon = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\dogicon");
            this.dog4 = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\dog4");
            this.dog3 = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\dog3");
            this.dog2 = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\dog2");
            this.dogbg = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\dog1");
            this.dogOpen = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\dogOpen");
            this.dog4L = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\dog4L");
            this.dog3L = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\dog3L");
            this.dog2L = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\dog2L");
            this.dogbgL = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\dog1L");
            this.dogOpenL = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\dogOpenL");
            this.plane = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\plane");
            this.planeR = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\planeR");
            this.black = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\black");
            this.dial = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\dial");
            this.gold = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\gold");
            this.wheel = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\Level2\\wheel");
            this.hand = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\Level3\\hand");
            this.bigWheel1 = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\Level4\\bigwheel1");
            this.bigWheel2 = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\Level4\\bigwheel2");
            this.bigWheel3 = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\Level4\\bigwheel3");
            this.coaster = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\Level4\\coaster");
            this.water = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\Level5\\water");
            this.fountain = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\Level6\\fountain");
            this.silver = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\silver");
            this.bronze = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\bronze");
            this.instr1 = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\instr1");
            this.instr2 = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\instr2");
            this.instr3 = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\instr3");
            this.notUnlocked = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\not unlocked");
            this.buy = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\buy");
            this.mask = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\mask");
            this.redLine = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\line");
            this.avfast = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\av fast");
            this.av2fast = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\av2 fast");
            this.avarmourfast = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\av armour fast");
            this.avDead = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\av dead");
            this.sun = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\sun");
            this.rain = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\rain");
            this.shape = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\circle");
            this.board = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\board");
            this.notUnl1 = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\not unlocked");
            this.notUnl2 = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\not unlocked2");
            this.colourMenu = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\colourMenu");
            this.OK = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\OK");
            this.cancel = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\Cancel");
            this.sliderR = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\Red");
            this.sliderG = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\Green");
            this.sliderB = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\Blue");
            this.sample = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\sample");
            this.carOn = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\unlock7 2");
            this.filmOn = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\unlock9 2");
            this.levelMadeTex = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\Level11");
            // Slot 10 holds the menu picture for the custom level; the loop below fills slots 0 to
            // 9. loadUnlocks chooses between this texture and levelMadeTex for that slot.
            this.levelTex2[10] = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\Level11 2");
            this.HUDback = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\HUDback");
            this.HUDfront = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\HUDfront");
            this.bg = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\Level1\\bg");
            this.back = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\Level1\\back");
            this.back2 = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\Level2\\back2");
            for (int i = 0; i < 10; i++)
            {
                this.unlock2[i] = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\unlock" + (i + 1).ToString());
                this.levelTex2[i] = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\Level" + (i + 1).ToString() + "\\menu");
            }
            // Cloud textures are numbered from 0 (cloud0 to cloud5). StartPlay picks one at random
            // with Next(0, 6), which relies on exactly these six slots.
            this.cloudTex1 = new Microsoft.Xna.Framework.Graphics.Texture2D[6];
            for (int j = 0; j < 6; j++)
            {
                this.cloudTex1[j] = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\cloud" + j.ToString());
            }
            for (int k = 0; k < 3; k++)
            {
                this.gameEnd[k] = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\gameEnd" + k.ToString());
            }
            // Allocated here with eight slots, named sepia0 to sepia7.
            this.sepias = new Microsoft.Xna.Framework.Graphics.Texture2D[8];
            for (int l = 0; l < 8; l++)
            {
                this.sepias[l] = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\sepia" + l.ToString());
            }
            // GSTQ starts playing at once through MediaPlayer. StartGame later stops MediaPlayer
            // and switches to kazoo, and StartPlay stops MediaPlayer when a round begins.
            this.GSTQ = base.Content.Load<Microsoft.Xna.Framework.Media.Song>("Sounds\\GSTQ");
            this.kazoo = base.Content.Load<Microsoft.Xna.Framework.Media.Song>("Sounds\\kazoo1");
            Microsoft.Xna.Framework.Media.MediaPlayer.Play(this.GSTQ);
            this.engineSound = this.soundBank.GetCue("engine");
            this.musix = this.soundBank.GetCue("ingamemusic1");
            this.dogGrowl = this.soundBank.GetCue("growl");
            // Play then Pause leaves the cue paused rather than unstarted. That state lets later
            // code call Resume, which continues a paused cue.
            this.dogGrowl.Play();
            this.dogGrowl.Pause();
            // The engine cue keeps running from here on, and its loudness is set only through
            // engCat. The volume is 0 now, 0 again in StartGame and 0.5 in StartPlay.
            this.engineSound.Play();
            this.engCat.SetVolume(0f);
            this.musix.Play();
            this.musix.Pause();
            this.font = base.Content.Load<Microsoft.Xna.Framework.Graphics.SpriteFont>("SpriteFont1");
            this.font2 = base.Content.Load<Microsoft.Xna.Framework.Graphics.SpriteFont>("SpriteFont2");
        }

        protected override void UnloadContent()
        {
        }

        
        /// <summary>
        /// Callback for the storage device selector. A null result leaves storageSelected
        /// unchanged. Only StartGame, with newLoad set, clears the flag again, so one successful
        /// pick stays recorded until then.
        /// </summary>
        public void StorageCompletedCallback(System.IAsyncResult result)
        {
            this.Device = Microsoft.Xna.Framework.GamerServices.Guide.EndShowStorageDeviceSelector(result);
            if (this.Device != null)
            {
                this.storageSelected = true;
            }
        }

        /// <summary>
        /// Callback for the on-screen keyboard. A null result returns before any state changes, so
        /// the current screen stays as it is.
        /// </summary>
        private void OnShowKeyboardInputSubmit(System.IAsyncResult result)
        {
            string name = Microsoft.Xna.Framework.GamerServices.Guide.EndShowKeyboardInput(result);
            if (name == null)
            {
                return;
            }
            // The name is copied into the custom level and into two menu labels, menus[3] item 10
            // and menus[7] item 1, so both menus show it.
            this.customLevel1.name = name;
            this.menus[3].text[10] = this.customLevel1.name;
            this.menus[7].text[1] = this.customLevel1.name;
            this.saveTimer = 0f;
            // The current drawing is rendered to a texture and kept in customLevTex, which
            // StartPlay uses as the level 11 background. The shape list is then emptied.
            this.customLevTex = this.shapeToRT();
            this.drawing1 = new Shapes[0];
            // pressedA is set true here, as in StartGame and StartPlay, each time the screen
            // changes.
            this.pressedA = true;
            // customLevel1.made and levelMade both become true. loadUnlocks reads levelMade to
            // show levelMadeTex in slot 10.
            this.customLevel1.made = true;
            this.levelMade = true;
            this.menuNum = 0;
            this.colArrayDone = false;
            this.state = 13;
        }

        /// <summary>
        /// The message box result is only ended; which button was chosen is discarded, so closing
        /// it changes nothing else.
        /// </summary>
        private void noPurchase(System.IAsyncResult result)
        {
            Microsoft.Xna.Framework.GamerServices.Guide.EndShowMessageBox(result);
        }

        /// <summary>
        /// Builds a round for this.level, which is 1-based: 1 to 10 are the built-in levels and 11
        /// is the custom level. LoadLevels must run first because nearly every step reads
        /// levels1[level - 1]. pu must already be allocated, which StartGame does.
        /// </summary>
        private void StartPlay()
        {
            this.b_avRT = true;
            this.LoadLevels();
            this.HUDfront = new Microsoft.Xna.Framework.Graphics.Texture2D(base.GraphicsDevice, 100, 100);
            this.HUDback = new Microsoft.Xna.Framework.Graphics.Texture2D(base.GraphicsDevice, 100, 100);
            // Invader and marathon modes overwrite enSpeed and numBullets on the entry LoadLevels
            // just filled. The grid and missile array built below therefore use these values, for
            // example a single missile slot.
            if (this.invader)
            {
                this.levels1[this.level - 1].enSpeed = 0.3f;
                this.levels1[this.level - 1].numBullets = 1;
                this.HUDback = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\HUDback2");
                this.HUDfront = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\HUDfront2");
            }
            else if (this.marathon)
            {
                this.levels1[this.level - 1].enSpeed = 0.3f;
                this.levels1[this.level - 1].numBullets = 1;
                this.HUDback = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\HUDback");
                // Marathon uses the normal HUD back with the third HUD front. Invader uses the
                // second set, and other modes use the base pair.
                this.HUDfront = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\HUDfront3");
            }
            else
            {
                this.HUDback = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\HUDback");
                this.HUDfront = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\HUDfront");
            }
            this.noneOnScreen = false;
            this.spedUp = false;
            this.sailsRot = 0f;
            this.newUnlock = false;
            this.lineSwap = false;
            this.started = false;
            this.pad2 = 0;
            this.numPlayers = 1;
            this.players = new ValvaRio.Player[1];
            this.players[0] = new ValvaRio.Player();
            this.scorePos = new Microsoft.Xna.Framework.Vector2(640f, 640f);
            this.scoreScale = 0.5f;
            this.highScore = false;
            this.viewScore = 0;
            this.GMT = false;
            this.bombs = false;
            this.armour = false;
            this.striking = false;
            this.killed = 0;
            this.score = 0;
            // Invader mode starts the score multiplier at 0; every other mode starts it at 1.
            if (this.invader)
            {
                this.scoreMulti = 0;
            }
            else
            {
                this.scoreMulti = 1;
            }
            if (this.invader)
            {
                this.scoreMulti = 0;
            }
            this.numBullets = 0;
            this.gameTimer = 0f;
            int i;
            // In trial mode only power-up 3 is switched on; the other entries keep what StartGame
            // left, which is false after its new bool[6]. Otherwise entries 1 to 5 follow strictly
            // beating bronze on the level with the same 0-based index. A score equal to bronze
            // gives false: score[2] = 500 with bronze 500 leaves pu[2] false. Entry 0 is never set
            // here.
            if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
            {
                this.pu[3] = true;
            }
            else
            {
                for (i = 1; i < 6; i++)
                {
                    if (this.saveData1.score[i] > this.levels1[i].bronze)
                    {
                        this.pu[i] = true;
                    }
                    else
                    {
                        this.pu[i] = false;
                    }
                }
            }
            // Queue of the next four bullet types. Invader mode fills it with type 6. Otherwise
            // Next(0, bTypes + 1) draws from 0 to bTypes inclusive, because the upper bound is
            // exclusive.
            this.players[0].nextBullet = new int[4];
            if (this.invader)
            {
                this.players[0].nextBullet[0] = 6;
                this.players[0].nextBullet[1] = 6;
                this.players[0].nextBullet[2] = 6;
                this.players[0].nextBullet[3] = 6;
            }
            else
            {
                this.players[0].nextBullet[0] = this.randomize.Next(0, this.levels1[this.level - 1].bTypes + 1);
                this.players[0].nextBullet[1] = this.randomize.Next(0, this.levels1[this.level - 1].bTypes + 1);
                this.players[0].nextBullet[2] = this.randomize.Next(0, this.levels1[this.level - 1].bTypes + 1);
                this.players[0].nextBullet[3] = this.randomize.Next(0, this.levels1[this.level - 1].bTypes + 1);
            }
            // Each 0 is drawn again once. The redraw can also give 0, so a 0 can remain: with
            // bTypes = 3 the redraw returns 0 one time in four.
            for (int j = 0; j < 4; j++)
            {
                if (this.players[0].nextBullet[j] == 0)
                {
                    this.players[0].nextBullet[j] = this.randomize.Next(0, this.levels1[this.level - 1].bTypes + 1);
                }
            }
            this.smokeCol = Microsoft.Xna.Framework.Color.White;
            // Blank 100 by 100 textures are put in place first. back2 stays blank when the level's
            // back2 flag is false, while bg and back are always replaced below.
            this.bg = new Microsoft.Xna.Framework.Graphics.Texture2D(base.GraphicsDevice, 100, 100);
            this.back = new Microsoft.Xna.Framework.Graphics.Texture2D(base.GraphicsDevice, 100, 100);
            this.back2 = new Microsoft.Xna.Framework.Graphics.Texture2D(base.GraphicsDevice, 100, 100);
            if (this.level < 11)
            {
                this.bg = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\Level" + this.level.ToString() + "\\bg");
                this.back = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\Level" + this.level.ToString() + "\\back");
                if (this.levels1[this.level - 1].back2)
                {
                    this.back2 = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\Level" + this.level.ToString() + "\\back2");
                }
            }
            else
            {
                // The custom level draws over customLevTex and borrows backdrops from the built-in
                // level it is based on. baseLevel is 0-based, so baseLevel 2 loads
                // "Textures\Level3\back" and checks levels1[2].back2.
                this.bg = this.customLevTex;
                this.back = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\Level" + (this.customLevel1.baseLevel + 1).ToString() + "\\back");
                if (this.levels1[this.customLevel1.baseLevel].back2)
                {
                    this.back2 = base.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\Level" + (this.customLevel1.baseLevel + 1).ToString() + "\\back2");
                }
            }
            this.enemyMovement = 0;
            // One row of enemiesX enemies, matching Lines = 1. The grid is built from the same
            // count and spacing, so the two stay in step.
            this.enemies1 = new ValvaRio.Enemy[this.levels1[this.level - 1].enemiesX];
            this.Lines = 1;
            this.grid1 = new ValvaRio.Grid(this.levels1[this.level - 1].enemiesX, this.levels1[this.level - 1].enemyDist);
            this.missile1 = new ValvaRio.Missile[this.levels1[this.level - 1].numBullets];
            // Every missile slot starts at Y 1000 rather than at 0.
            for (int k = 0; k < this.levels1[this.level - 1].numBullets; k++)
            {
                this.missile1[k] = new ValvaRio.Missile();
                this.missile1[k].pos.Y = 1000f;
            }
            this.gridCol.A = 5;
            for (i = 0; i < this.players.Length; i++)
            {
                this.players[i].health = 10;
            }
            // Both power-up slots are built from the same pu flags and start in state 0.
            this.powerUp1 = new ValvaRio.PowerUp[2];
            this.powerUp1[0] = new ValvaRio.PowerUp(400f, this.pu);
            this.powerUp1[1] = new ValvaRio.PowerUp(400f, this.pu);
            this.powerUp1[0].state = 0;
            this.powerUp1[1].state = 0;
            this.bullets1 = new ValvaRio.Bullet[0];
            // Enemies take grid positions X = i + 1, Y = 1, and their screen position is the grid
            // position times enemyDist, with Y then forced to -25. With enemyDist 60, enemy 0 sits
            // at X 60 and enemy 2 at X 180. enemiesX must be at least 1, because enemies1[0] is
            // read next.
            for (i = 0; i < this.levels1[this.level - 1].enemiesX; i++)
            {
                this.enemies1[i] = new ValvaRio.Enemy();
                this.enemies1[i].pos.X = i + 1;
                this.enemies1[i].pos.Y = 1f;
                this.enemies1[i].viewPos = this.enemies1[i].pos * this.levels1[this.level - 1].enemyDist;
                this.enemies1[i].viewPos.Y = -25f;
            }
            this.enemyPosL = this.enemies1[0].viewPos.X;
            // Centres the row on X 640. For example, 5 enemies 60 apart give 640 - 60 * 4 / 2 =
            // 520, and the row spans 240 pixels.
            this.grid1.posX = 640 - this.levels1[this.level - 1].enemyDist * (this.levels1[this.level - 1].enemiesX - 1) / 2;
            this.grid1.posY = this.enemies1[0].viewPos.Y;
            for (i = 0; i < this.players.Length; i++)
            {
                // Players start centred across the viewport width, using integer division before
                // the value is stored.
                this.players[i].posX = base.GraphicsDevice.Viewport.Width / 2;
                this.players[i].posY = 0f;
            }
            this.win = false;
            this.pressedA = true;
            // Weather order: trial mode is never rainy, level 10 is always rainy and level 9 never
            // is. Any other level is rainy when Next(5) returns 3, a one-in-five chance. rainy and
            // rainy2 are always set together.
            if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
            {
                this.rainy = false;
                this.rainy2 = false;
            }
            else if (this.level == 10)
            {
                this.rainy = true;
                this.rainy2 = true;
            }
            else if (this.level == 9)
            {
                this.rainy = false;
                this.rainy2 = false;
            }
            else if (this.randomize.Next(5) == 3)
            {
                this.rainy = true;
                this.rainy2 = true;
            }
            else
            {
                this.rainy = false;
                this.rainy2 = false;
            }
            // Next(3, 10) gives 3 to 9 clouds, and each cloud gets one of the six cloud textures
            // at random.
            int numClouds = this.randomize.Next(3, 10);
            this.clouds = new ValvaRio.Cloud[numClouds];
            for (i = 0; i < numClouds; i++)
            {
                this.clouds[i] = new ValvaRio.Cloud(this.rainy, this.randomize);
                this.clouds[i].tex = this.cloudTex1[this.randomize.Next(0, 6)];
            }
            // Level 10 uses full rain alpha; other levels draw from 20 to 199. sunA is set so the
            // sun and rain alphas sum to 255, for example rainA 80 gives sunA 175. Both fit in a
            // byte before the casts below.
            if (this.level == 10)
            {
                this.rainA = 255f;
            }
            else
            {
                this.rainA = this.randomize.Next(20, 200);
            }
            this.sunA = 255f - this.rainA;
            this.rainPos = 0f;
            // The sun is placed at X 0 to 1279 and Y 0 to 299.
            this.sunPos.X = this.randomize.Next(1280);
            this.sunPos.Y = this.randomize.Next(300);
            this.sunCol = Microsoft.Xna.Framework.Color.White;
            this.sunCol.A = (byte)this.sunA;
            this.rainCol = Microsoft.Xna.Framework.Color.White;
            this.rainCol.A = (byte)this.rainA;
            // Next(-10, 10) gives -10 to 9, so wind X ranges from -0.2 to 0.18 and wind Y from
            // -0.05 to 0.045.
            this.wind.X = this.randomize.Next(-10, 10) / 50f;
            this.wind.Y = this.randomize.Next(-10, 10) / 200f;
            // skyCol is a fixed colour for each weather. skyCol2 gets random red, green and blue
            // values within each weather's ranges, and its alpha is left as it was.
            if (this.rainy)
            {
                this.skyCol = new Microsoft.Xna.Framework.Color(80, 100, 120, 255);
                this.skyCol2.R = (byte)this.randomize.Next(80, 100);
                this.skyCol2.G = (byte)this.randomize.Next(90, 110);
                this.skyCol2.B = (byte)this.randomize.Next(110, 130);
            }
            else
            {
                this.skyCol = new Microsoft.Xna.Framework.Color(130, 170, 240, 255);
                this.skyCol2.R = (byte)this.randomize.Next(80, 140);
                this.skyCol2.G = (byte)this.randomize.Next(140, 200);
                this.skyCol2.B = (byte)this.randomize.Next(200, 255);
            }
            // The menu song is stopped. The in-game cue, paused since LoadContent or by StartGame,
            // is resumed only when the saved music setting is on. Then state 1 begins and the
            // engine becomes audible.
            if (Microsoft.Xna.Framework.Media.MediaPlayer.State == Microsoft.Xna.Framework.Media.MediaState.Playing)
            {
                Microsoft.Xna.Framework.Media.MediaPlayer.Stop();
            }
            if (this.saveData1.music)
            {
                this.musix.Resume();
            }
            this.state = 1;
            this.engCat.SetVolume(0.5f);
        }

        /// <summary>
        /// Returns to the main menu and records which pad is in control. When newLoad is true it
        /// also forgets the storage device and replaces saveData1 with a fresh Save, so the music
        /// check at the end reads that fresh Save's setting.
        /// </summary>
        private void StartGame(int padnum, bool newLoad)
        {
            this.splashpos = 0f;
            this.engCat.SetVolume(0f);
            // cheat is true only outside trial mode and only while pads One and Two both hold X
            // and Y together at the moment this runs; otherwise it is false.
            if (Microsoft.Xna.Framework.Input.GamePad.GetState(Microsoft.Xna.Framework.PlayerIndex.One).Buttons.X == Microsoft.Xna.Framework.Input.ButtonState.Pressed && Microsoft.Xna.Framework.Input.GamePad.GetState(Microsoft.Xna.Framework.PlayerIndex.One).Buttons.Y == Microsoft.Xna.Framework.Input.ButtonState.Pressed && !Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode && Microsoft.Xna.Framework.Input.GamePad.GetState(Microsoft.Xna.Framework.PlayerIndex.Two).Buttons.X == Microsoft.Xna.Framework.Input.ButtonState.Pressed && Microsoft.Xna.Framework.Input.GamePad.GetState(Microsoft.Xna.Framework.PlayerIndex.Two).Buttons.Y == Microsoft.Xna.Framework.Input.ButtonState.Pressed)
            {
                this.cheat = true;
            }
            else
            {
                this.cheat = false;
            }
            this.players = new ValvaRio.Player[1];
            this.players[0] = new ValvaRio.Player();
            this.pad2 = 0;
            // pu is reallocated with every entry false. StartPlay relies on this in trial mode,
            // where it sets only entry 3.
            this.pu = new bool[6];
            // The text array is rebuilt to the options count, so option indexes line up with
            // labels: trial mode has five entries with "Buy Full Game" at index 4, and the full
            // game has four.
            if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
            {
                this.menus[0].options = 5;
                this.menus[0].text = new string[this.menus[0].options];
                this.menus[0].text[0] = "Play";
                this.menus[0].text[1] = "Unlockables";
                this.menus[0].text[2] = "Instructions";
                this.menus[0].text[3] = "Quit";
                this.menus[0].text[4] = "Buy Full Game";
                this.menus[0].title = "Main Menu";
            }
            else
            {
                this.menus[0].options = 4;
                this.menus[0].text = new string[this.menus[0].options];
                this.menus[0].text[0] = "Play";
                this.menus[0].text[1] = "Unlockables";
                this.menus[0].text[2] = "Instructions";
                this.menus[0].text[3] = "Quit";
                this.menus[0].title = "Main Menu";
            }
            this.state = 0;
            this.menuNum = 0;
            if (newLoad)
            {
                this.storageSelected = false;
                this.loaded = false;
                this.saveData1 = new ValvaRio.Save();
                this.levelLoaded = false;
            }
            this.pressedA = true;
            this.pad = padnum;
            // All media is stopped and the in-game cue is paused rather than stopped, so StartPlay
            // can resume it. The kazoo song plays only when the music setting is on.
            Microsoft.Xna.Framework.Media.MediaPlayer.Stop();
            if (this.musix.IsPlaying)
            {
                this.musix.Pause();
            }
            if (this.saveData1.music)
            {
                Microsoft.Xna.Framework.Media.MediaPlayer.Play(this.kazoo);
            }
        }

        /// <summary>
        /// Chooses the textures for the unlock and level menus from saved scores. Unlock i shows
        /// its picture only when score[i] is strictly above that level's bronze value; otherwise it
        /// shows notUnl2.
        /// </summary>
        private void loadUnlocks()
        {
            for (int i = 0; i < 10; i++)
            {
                if (this.saveData1.score[i] > this.levels1[i].bronze)
                {
                    this.unlock[i] = this.unlock2[i];
                }
                else
                {
                    this.unlock[i] = this.notUnl2;
                }
            }
            // Level 1 is always open. Level i + 1 opens once the previous level has any score
            // above 0; for example, score[0] = 0 keeps slot 1 on notUnl1.
            this.levelTex[0] = this.levelTex2[0];
            for (int i = 1; i < 10; i++)
            {
                if (this.saveData1.score[i - 1] > 0)
                {
                    this.levelTex[i] = this.levelTex2[i];
                }
                else
                {
                    this.levelTex[i] = this.notUnl1;
                }
            }
            // Slot 10, the custom level, needs score[9] strictly above level 10's bronze value. It
            // then shows levelMadeTex once a level has been made through the keyboard callback, or
            // the plain level 11 menu picture before that.
            if (this.saveData1.score[9] > this.levels1[9].bronze)
            {
                if (this.levelMade)
                {
                    this.levelTex[10] = this.levelMadeTex;
                    return;
                }
                this.levelTex[10] = this.levelTex2[10];
                return;
            }
            else
            {
                this.levelTex[10] = this.notUnl1;
            }
        }
        
    }
}
