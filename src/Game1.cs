/*
 * Game1 is the XNA game class, and this part of it holds the shared state: audio, textures, menus,
 * the player, the levels and the shape-drawing editor. The constructor creates the graphics
 * manager and sets the content root. Initialize then sets a 1280x720 back buffer, opens the XACT
 * audio engine and its banks, starts gamer services, builds the level table and the menu texts,
 * and only then calls base.Initialize. Undo, Redo and addShape each rebuild the drawing1 array and
 * reset numDrawn to its new length. addShape falls back to shapeToRT, which flattens every current
 * shape into one render-target texture once more than 100 shapes have piled up.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace ValvaRio
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Created in the constructor; Initialize uses it to apply the back-buffer size, and
        /// shapeToRT uses it to bind and unbind render targets.
        /// </summary>
        private GraphicsDeviceManager graphics;
        /// <summary>
        /// shapeToRT calls Begin and End on this batch, so it must hold a SpriteBatch before that
        /// method runs.
        /// </summary>
        private SpriteBatch spriteBatch;
        private bool colArrayDone = false;
        // AUDIO stuff.
        AudioEngine engine;
        /// <summary>
        /// The sound bank and wave bank are both built against engine in Initialize, so engine has
        /// to exist first.
        /// </summary>
        SoundBank soundBank;
        WaveBank waveBank;

        int soundRand;

        // SOUNDS

        private float EngineSpeed;


        private Cue engineSound;
        private bool b_avRT2 = false;
        private Cue musix;
        private Cue dogGrowl;

        /// <summary>
        /// Categories are looked up by name from the engine; the names "engineCat" and "Music" must
        /// match categories defined in the loaded XACT settings.
        /// </summary>
        private AudioCategory engCat;
        private AudioCategory musixCat;

        // END SOUNDS.

        int state = -1;
        int pad = 1;
        bool pressedA;
        bool pressedB;
        bool pressedBack;
        bool pressedStart;
        bool pressedStick;
        bool pressedTrigger;
        bool loaded;
        private Vector2 stringSize;
        private SpriteFont font;
        private SpriteFont font2;
        int select = 0;
        bool pressedY;

        Vector2 menuPos;
        float leftDist;
        float rightDist;
        float topDist;
        float bottomDist;

        Texture2D splash;

        bool attacking = false;
        Texture2D av, avArmour, avHit, bg, back, eyes;
        Texture2D menBac;

        Texture2D bulletTex, line;
        Texture2D border;

        Texture2D coaster;
        Texture2D water, en;
        Texture2D fountain;
        Texture2D type0, type1, type2, type3, type4, type5, type6;
        Texture2D grid, showNewUnlock;

        Texture2D en2;

        Texture2D puHeal, puBombs, puArmour, puGMT, puStrike;

        Texture2D board, sails, wheels;
        Texture2D shadow;

        Texture2D smoke, explosion;

        Texture2D dogbg, dog2, dog3, dog4, dogIcon, dogOpen;
        Texture2D dogbgL, dog2L, dog3L, dog4L, dogOpenL;

        Texture2D plane;
        Texture2D planeR;
        Texture2D HUDback, HUDfront, dial;
        Texture2D black, gold, silver, bronze;

        Texture2D menCtrl1, menCtrl2, menCtrl3, edCtrl;

        Texture2D wheel, back2;

        Texture2D hand;

        Texture2D bigWheel, bigWheel1, bigWheel2, bigWheel3;
        Texture2D instr1, instr2, instr3;
        Texture2D[] unlock;
        Texture2D[] unlock2;
        Texture2D notUnl1, notUnl2;
        
        /// <summary>
        /// Nine menus; from the titles set in Initialize, index 1 is Paused, 2 is the Yes/No
        /// confirmation, 4 is Game Over, 5 has Next Level/Retry/Main Menu, 6 is
        /// Save/Discard/Cancel, 7 chooses a level to edit and 8 is the Save/Quit pause menu.
        /// </summary>
        Menu[] menus;
        /// <summary>
        /// Holds a single player; addShape places each new shape at players[0].posX and posY.
        /// </summary>
        Player[] players;
        int menuNum;
        Save saveData1;
        Texture2D[] levelTex;
        Texture2D[] levelTex2;
        Texture2D levelMadeTex;

        Texture2D carOn, avfast, av2fast, avarmourfast;

        Texture2D filmOn;
        Texture2D[] sepias;
        Texture2D shape;

        /// <summary>
        /// Snapshot textures read by Undo and Redo through draw1[undo - 1], so undo acts as a
        /// one-based position in this array.
        /// </summary>
        Texture2D[] draw1;

        Microsoft.Xna.Framework.Media.Song GSTQ, kazoo;

        bool win;

        bool b_avRT;

        /// <summary>
        /// One-based index into draw1; Undo lowers it and Redo raises it before the lookup.
        /// </summary>
        int undo;
        Texture2D lastDraw;
        /// <summary>
        /// Replaced with a new 1280x720 target on every shapeToRT call and returned as the
        /// flattened texture.
        /// </summary>
        RenderTarget2D drawing;

        IAsyncResult result;
        public StorageDevice Device;
        bool storageSelected;



        float posX2;
        float posY2;

        /// <summary>
        /// shapeScale and shapeRot are passed as the scale and rotation of each shape that addShape
        /// appends.
        /// </summary>
        float shapeScale;
        float shapeRot;

        /// <summary>
        /// Tint given to each new shape built by addShape; flattened layers use Color.White
        /// instead.
        /// </summary>
        Color drawCol;

        int sepia = 0;
        bool pressedLB, pressedRB;

        Color sepiaCol = Color.White;

      
        Texture2D buy, notUnlocked, mask;
        Texture2D avDead;
        Texture2D redLine;
        private bool buypls;

        int confirmOpt = 0;

        bool lineSwap = false;
        float filmTime;

        bool framerate = false;

        bool newUnlock = false;
        float endTimer = 0;

        customLevel customLevel1;

        Texture2D customLevTex;

        Texture2D rain;
        Texture2D[] cloudTex1;
        Texture2D sun;

        bool pressedA2 = false;

        bool rainy = false;
        bool rainy2 = false;
        Vector2 wind;
        float rainA;
        float sunA;
        Vector2 sunPos;

        float cloudiness;

        Cloud[] clouds;
        float rainPos;
        Color rainCol, sunCol;

        float distance;
        float distX;
        float distY;

        Vector2 smokePos;
        Color smokeCol;

        float sailsRot;

        /// <summary>
        /// Set in Initialize to player one's gamertag, or left empty when no gamer is signed in on
        /// that index.
        /// </summary>
        string gamerTag = "";
        /// <summary>
        /// Vehicle variables.
        /// </summary>
        float maxSpeed = 10f;

        int level = 1;

        System.Random randomize = new System.Random();
        float scoring = 5f;

        Color gridCol = Color.White;
        float gridAlpha = 15f;

        int Lines = 1;

        int unlockNum = 1;
     
        // BEGIN STUPID VARIABLES!

        int numShapes = 2;

        Color loadCol1 = Color.IndianRed;
        Color loadCol2 = Color.DarkKhaki;
        


        RenderTarget2D colRT;
        RenderTarget2D avRT;
        RenderTarget2D avRT2;
        /// <summary>
        /// Sized 290x310 in Initialize, unlike the full-screen drawing target.
        /// </summary>
        RenderTarget2D bwRT;

        Rectangle colbox;
        Texture2D colTex;

        bool collided;

        int numBullets;
        Bullet[] bullets1;
        Line[] guideLine;

        showScore[] ss1;
        showScore[] ss2;


        Boolean hit;

        float lineCounter;

        float lineTime;


        float peak = 0;
        float surfaceNormal = 0;
        float hitAngle = 0;
        float bounceAngle = 0;
        bool equalSurfaces = false;

        // End bullets
        

        int numLevels;
        /// <summary>
        /// Eleven entries filled by LoadLevels.
        /// </summary>
        Level[] levels1;
        Enemy[] enemies1;

        Enemy[] enemies2;
        int enemyMovement;

        float enemyPosL = 0;
        float enemyPosR = 0;

        float enMove = 0, enMove2 = 0;
        Rectangle enRect, bulletRect;
        Missile[] missile1;

        //END Enemy Variables

        float firedTime;

        Color skyCol = new Color();
        Color skyCol2 = new Color();

        /// <summary>
        /// Length of the drawing1 array as last rebuilt; addShape copies numDrawn - 1 entries from
        /// drawing1, so the two must stay in step.
        /// </summary>
        int numDrawn;

        /// <summary>
        /// Current layers of the drawing, drawn in array order by shapeToRT so later entries paint
        /// over earlier ones.
        /// </summary>
        Shapes[] drawing1;
        
        float saveTimer;

        Grid grid1;
        int lastType = 0;
        int numMatched = 0;
        bool endLine;
        bool moved;
        bool moving;
        bool edit;

        Color lineCol;

        bool selecta;

        Texture2D colourMenu, OK, cancel;
        Texture2D sliderR, sliderG, sliderB, sliderA;
        Vector2 colMenuPos;
        Color fountainCol;
        Texture2D sample;
        float splashpos;

        int undone;

        bool levelMade;
        float red, green, blue;

        bool levChose;
        bool levelLoaded;
        float strikePos;

        bool strikeDir;

        bool saved = false;
        bool loadCol = false;

        // PowerUps!
        PowerUp[] powerUp1;
        float powerUpTime;
        bool GMT, bombs, armour, striking;

        bool bFountain;
        bool[] pu;

        // Dat crazy dog man.
        Dog dog1;

        // Other crap.
        float smokeRot;

        // SCORE!
        int scoreMulti;
        int score;
        bool dogging;
        int killed;

        float gameTimer;
        bool highScore;
        int totalScore;

        Vector2 scorePos;
        float scoreScale;

        float clockMinRot;
        float clockHourRot;
        float unlockPos;

        int endGame;
        Texture2D[] gameEnd;

        int pad2;
        int numPlayers;
        int viewScore;

        bool spedUp, fastCar, marathon;

        bool noneOnScreen;
        SignedInGamer gamer;
        bool started;

        bool invader;
        float instrPos;

        int blink;
        bool film, cheat;

        bool BL;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }

        /// <summary>
        /// Replaces the whole layer list with one full-screen shape made from a stored snapshot.
        /// undo is decremented first and then draw1[undo - 1] is read, so with undo at 3 it becomes
        /// 2 and draw1[1] is shown. undo must be at least 2 on entry, or the index becomes negative
        /// and the access throws.
        /// </summary>
        private Shapes[] Undo()
        {
            numDrawn = 1;
            Shapes[] temp = new Shapes[numDrawn];
            undo--;
            temp[0] = new Shapes(0, 0, 0, 1, draw1[undo - 1], true, Color.White);
            return temp;
        }

        /// <summary>
        /// Mirror of Undo: undo is incremented before the lookup, so with undo at 2 it becomes 3
        /// and draw1[2] is used. draw1 must have at least undo + 1 entries on entry.
        /// </summary>
        private Shapes[] Redo()
        {
            numDrawn = 1;
            Shapes[] temp = new Shapes[numDrawn];
            undo++;
            temp[0] = new Shapes(0, 0, 0, 1, draw1[undo - 1], true, Color.White);
            return temp;
        }

        /// <summary>
        /// Returns a new array rather than changing drawing1, so the caller must assign the result
        /// back to drawing1 for numDrawn to match it.
        /// </summary>
        private Shapes[] addShape()
        {
            Shapes[] temp;

           
            // Once more than 100 layers exist, everything drawn so far is merged into one texture.
            // That texture is kept with the new shape, and numDrawn restarts at 2.
            if (numDrawn > 100) // Too many textures back to RT!
            {
                numDrawn = 2;
                temp = new Shapes[numDrawn];
                // shapeToRT draws from the current drawing1, so the flatten happens here, before
                // the caller replaces drawing1 with temp.
                temp[0] = new Shapes(0, 0, 0, 1, shapeToRT(), true, Color.White);
                temp[1] = new Shapes(players[0].posX, players[0].posY, shapeRot, shapeScale, shape, false, drawCol);
            }
            else
            {


                // Normal growth by one: with numDrawn at 5 it becomes 6, entries 0 to 4 are copied
                // and the new shape goes in slot 5.
                numDrawn = numDrawn + 1;
                temp = new Shapes[numDrawn];
                for (int i = 0; i < numDrawn - 1; i++)
                {
                    temp[i] = drawing1[i];
                }
                temp[numDrawn - 1] = new Shapes(players[0].posX, players[0].posY, shapeRot, shapeScale, shape, false, drawCol);
            }
            return temp;

        }

        /// <summary>
        /// Renders every shape in drawing1 onto a fresh 1280x720 target and returns it. A
        /// RenderTarget2D is a Texture2D, so it can serve directly as one layer's texture.
        /// </summary>
        private Texture2D shapeToRT()
        {
            drawing = new RenderTarget2D(GraphicsDevice, 1280, 720);
            graphics.GraphicsDevice.SetRenderTarget(drawing);
            // Clears to transparent so parts of the screen no shape covers stay see-through when
            // the flattened layer is drawn over a background.
            graphics.GraphicsDevice.Clear(ClearOptions.Target, Color.Transparent, 1f, 0);

            spriteBatch.Begin();
            foreach (Shapes x in drawing1)
            {
                x.Draw(spriteBatch);
            }
            spriteBatch.End();

            // Unbinding returns drawing to the back buffer; the target can't be used as a texture
            // while it is still bound.
            graphics.GraphicsDevice.SetRenderTarget(null);

            return drawing;
        }
        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // The preferred size only takes effect once ApplyChanges runs on the next line.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            graphics.ApplyChanges();

            // AUDIO
            
            engine = new AudioEngine(@"Content\music.xgs");
            // Banks load against the already created engine; the paths point into the Content
            // folder beside the compiled XACT project.
            soundBank = new SoundBank(engine, @"Content\Sound Bank.xsb");
            waveBank = new WaveBank(engine, @"Content\Wave Bank.xwb");
           
            bwRT = new RenderTarget2D(GraphicsDevice, 290, 310);
            b_avRT2 = false;

            // Media-player songs loop until stopped.
            Microsoft.Xna.Framework.Media.MediaPlayer.IsRepeating = true;

            engCat = engine.GetCategory("engineCat");
            musixCat = engine.GetCategory("Music");

            // AUDIO END

           

            GamerServicesDispatcher.Initialize(Services);

            LoadLevels();

             

            // Menus 0 and 3 are created here with no options or text set.
            menus = new Menu[9];
            menus[0] = new Menu();
            menus[1] = new Menu(); // Paused
            menus[2] = new Menu(); // Are you sure menu
            menus[3] = new Menu();
            menus[4] = new Menu(); // Game over
            menus[5] = new Menu();
            menus[6] = new Menu();
            menus[7] = new Menu();
            menus[8] = new Menu();

            // Four options, with Music as the fourth entry after Resume, Restart and Quit.
            menus[1].options = 4;
            menus[1].text = new string[menus[1].options];
            menus[1].text[0] = "Resume Game";
            menus[1].text[1] = "Restart";
            menus[1].text[2] = "Quit";

            menus[1].text[3] = "Music";

            menus[1].title = "Paused";

            menus[2].options = 2;
            menus[2].text = new string[menus[2].options];
            menus[2].text[0] = "Yes";
            menus[2].text[1] = "No";
            menus[2].title = "Are You Sure";

            menus[4].options = 2;
            menus[4].text = new string[menus[4].options];
            menus[4].text[0] = "Retry";
            menus[4].text[1] = "Main Menu";
            menus[4].title = "Game Over";

            menus[5].options = 3;
            menus[5].text = new string[menus[5].options];
            menus[5].text[0] = "Next Level";
            menus[5].text[1] = "Retry";
            menus[5].text[2] = "Main Menu";
            menus[5].title = "";

            menus[6].options = 3;
            menus[6].text = new string[menus[6].options];
            menus[6].text[0] = "Save";
            menus[6].text[1] = "Discard";
            menus[6].text[2] = "Cancel";
            menus[6].title = "";

            menus[7].options = 2;
            menus[7].text = new string[menus[7].options];
            menus[7].text[0] = "New Level";
            menus[7].text[1] = "Saved Level";
            menus[7].title = "Choose level to edit";

            menus[8].options = 3;
            menus[8].text = new string[menus[8].options];
            menus[8].text[0] = "Resume Game";
            menus[8].text[1] = "Restart";
            menus[8].text[2] = "Save/Quit";
            menus[8].title = "Paused";
           
            
            // Only player one's gamertag is read.
            if (SignedInGamer.SignedInGamers[PlayerIndex.One] != null)
                gamerTag = SignedInGamer.SignedInGamers[PlayerIndex.One].Gamertag;
            else
                gamerTag = "";

            // Two guide lines and one player are created here; their state comes from their own
            // constructors.
            guideLine = new Line[2];
            guideLine[0] = new Line();
            guideLine[1] = new Line();
            players = new Player[1];
            players[0] = new Player();

            // Only the arrays are allocated here; every slot stays null until a texture is
            // assigned to it.
            unlock = new Texture2D[10];
            unlock2 = new Texture2D[10];
            gameEnd = new Texture2D[3];

            levelTex = new Texture2D[11];
            levelTex2 = new Texture2D[11];

            customLevel1 = new customLevel();

            // In XNA, base.Initialize calls LoadContent, so it runs last, after the audio, menus
            // and levels are ready.
            base.Initialize();
        }

        /// <summary>
        /// Rebuilds the eleven-entry level table from constructor arguments. In entries 0 to 9 the
        /// third-from-last argument counts 1 to 10 with the index, while entry 10 repeats 3. Each
        /// entry also carries three ascending values, such as 200000, 300000 and 350000 for the
        /// first.
        /// </summary>
        public void LoadLevels()
        {
            
            levels1 = new Level[11];

            levels1[0] = new Level(6, 100, 128, 50, 0.5f, 200000, 300000, 350000, 200, 1, false, 720, 3);
            levels1[1] = new Level(6, 100, 128, 55, 0.55f, 200000, 300000, 350000, 220, 2, true, 720, 3);
            levels1[2] = new Level(3, 50, 240, 40, 0.8f, 100000, 150000, 200000, 240, 3, false, 720, 3);
            levels1[3] = new Level(6, 100, 128, 65, 0.65f, 200000, 300000, 400000, 260, 4, true, 720, 3);
            levels1[4] = new Level(5, 150, 128, 40, 0.5f, 200000, 300000, 400000, 280, 5, false, 720, 4);
            levels1[5] = new Level(10, 50, 128, 100, 0.5f, 400000, 500000, 600000, 300, 6, false, 720, 4);
            levels1[6] = new Level(4, 60, 128, 100, 0.9f, 400000, 500000, 600000, 320, 7, false, 720, 4);
            levels1[7] = new Level(6, 100, 128, 100, 0.5f, 400000, 500000, 600000, 340, 8, false, 720, 5);
            levels1[8] = new Level(2, 40, 300, 20, 1.2f, 100000, 125000, 150000, 200, 9, false, 720, 3);
            levels1[9] = new Level(6, 60, 128, 200, 0.9f, 800000, 1000000, 1200000, 400, 10, false, 720, 5);

            levels1[10] = new Level(8, 80, 128, 100, 0.6f, 800000, 900000, 1000000, 300, 3, false, 720, 3);
            // Runs after construction, so in trial mode the first level's bTypes ends up as 3
            // whatever its constructor set.
            if (Guide.IsTrialMode)
                levels1[0].bTypes = 3;
        }

    }
}
