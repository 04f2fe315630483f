/*
 * Runs one boss special attack of a fixed type by driving shared bullets. Activate fires from
 * emitPosition into slots 0 to bulletCount-1 of ToolSet.bossBulletSpecialArray, Update moves those
 * bullets and feeds the trail emitters at the same indices, and Draw renders them. BulletRain
 * fires one whole spread per call, while BulletSpiral and BulletWave fire eight bullets per call
 * and step through their slots. BulletWave with attackSwitch set instead raises a timed skull wall
 * through ToolSet's SkullWall fields. Load must run before Activate so bulletCount is set, and the
 * constructor does this through Reset. SwordWeb has no branch in Activate, Update or Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Rainbow_Runner
{
    class SpecialAttack
    {
        public enum SPATTACKTYPE { BulletRain, SwordWeb, BulletSpiral, BulletWave }

        public Vector2 emitPosition;
        public Rectangle bounds;
        public bool isActive, isAttacking;
        /// <summary>
        /// actionTimer counts milliseconds while the attack is active. actionDelay is the skull
        /// wall's wait before it does damage; BulletWave sets it again on every Activate, to 100
        /// for waves and 3000 for the wall.
        /// </summary>
        int actionTimer, actionDelay;
        public int colorIndex;
        /// <summary>
        /// The next free bullet slot for the volley attacks. It advances by 8 per volley and wraps
        /// to 0 when it reaches bulletCount.
        /// </summary>
        int shootIndex;
        /// <summary>
        /// Used by BulletWave only: false fires bullet waves, and true raises the skull wall
        /// instead.
        /// </summary>
        public bool attackSwitch;

        /// <summary>
        /// Updates left of the flashing effect after each wall-spawn pulse.
        /// </summary>
        public int flashTimer;

        int bulletCount;

        Vector2 shotDirection1, shotDirection2, shotDirection3, shotDirection4;
        Matrix rotationMatrix1, rotationMatrix2, rotationMatrix3, rotationMatrix4;
        float rotation;

        public SPATTACKTYPE SpAttackType;

        /// <summary>
        /// SwordWeb has no actionDelay case and keeps 0. Reset at the end also calls Load, so
        /// bulletCount is ready. For BulletWave, Reset also clears ToolSet's skull-wall fields, so
        /// constructing one ends any wall already in progress.
        /// </summary>
        public SpecialAttack(SPATTACKTYPE SpAttackType)
        {
            this.SpAttackType = SpAttackType;

            switch (SpAttackType)
            {
                case SPATTACKTYPE.BulletRain: actionDelay = 3000; break;
                case SPATTACKTYPE.BulletSpiral: actionDelay = 600; break;
                case SPATTACKTYPE.BulletWave: actionDelay = 100; break;
            }
            Reset();
        }

        public void Load()
        {
            switch (SpAttackType)
            {
                // These counts are how many array slots each type uses: 10 bullets fired together,
                // 7 volleys of 8, and 5 volleys of 8. SwordWeb's bulletCount stays 0.
                case SPATTACKTYPE.BulletRain: bulletCount = 10; break;
                case SPATTACKTYPE.BulletSpiral: bulletCount = 7 * 8; break;
                case SPATTACKTYPE.BulletWave: bulletCount = 5 * 8; break;
                case SPATTACKTYPE.SwordWeb:
                    break;
            }
        }

        public void Activate(int colorIndex)
        {
            switch (SpAttackType)
            {
                case SPATTACKTYPE.BulletRain:
                    this.colorIndex = colorIndex;
                    isActive = true;
                    ToolSet.ShakeScreen();
                    if (ToolSet.bossBulletSpecialArray != null)
                        for (int i = 0; i < bulletCount; i++)
                        {
                            // Bullet i starts at 15 px per update upward and 1 + 0.6i leftward, so
                            // i = 0 gives (-1, -15) and i = 9 gives (-6.4, -15). gravityMod 0.2
                            // bends each shot into a falling arc, so the ten spread out sideways
                            // as they drop.
                            ToolSet.bossBulletSpecialArray[i].Fire(emitPosition, new Vector2(-1.0f - 0.6f * i, -15f), 0.2f, colorIndex);
                        }
                    break;

                case SPATTACKTYPE.BulletSpiral:
                    this.colorIndex = colorIndex;
                    isActive = true;
                    
                    // Only a volley fired while shootIndex is 0 shakes the screen. The wrap to 0
                    // comes after this test, so the first volley of a later cycle does not shake.
                    if (shootIndex == 0)
                        ToolSet.ShakeScreen();
                    if (shootIndex == bulletCount)
                        shootIndex = 0;

                    if (isActive)
                    {
                        int speed =10;

                        //Observation: Your "Start Angle" for each start location (stored in rotation) should be left at zero except for in
                            //the version where you shoot out two bullets at a time in opposing directions.  (Otherwise, you shoot out two bullets that
                            //follow an identical path (i.e. not what you meant to do)).
                        
                        rotation = (shootIndex * 0.049087387f) - 0.02f * shootIndex;
                        // The angle set just above grows by about 0.0291 rad per slot, so the
                        // volley at shootIndex 8 is turned about 0.233 rad from the first and the
                        // one at 48 about 1.396 rad, and the burst spins from volley to volley.
                        // CreateRotationZ puts cos in M11 and sin in M12, so each direction is
                        // (sin a, cos a), which is (0, 1), straight down the screen, at a = 0. The
                        // four angles are 45 degrees apart and each is also fired negated, giving
                        // eight directions around the circle.
                        rotationMatrix1 = Matrix.CreateRotationZ(rotation);
                        rotationMatrix2 = Matrix.CreateRotationZ(rotation + MathHelper.PiOver4);
                        rotationMatrix3 = Matrix.CreateRotationZ(rotation + MathHelper.PiOver2);
                        rotationMatrix4 = Matrix.CreateRotationZ(rotation + MathHelper.PiOver2 + MathHelper.PiOver4);
                        shotDirection1.X = rotationMatrix1.M12;
                        shotDirection1.Y = rotationMatrix1.M11;
                        shotDirection2.X = rotationMatrix2.M12;
                        shotDirection2.Y = rotationMatrix2.M11;
                        shotDirection3.X = rotationMatrix3.M12;
                        shotDirection3.Y = rotationMatrix3.M11;
                        shotDirection4.X = rotationMatrix4.M12;
                        shotDirection4.Y = rotationMatrix4.M11;
                        // Slots shootIndex to shootIndex+7 each get one direction at 10 px per
                        // update. With bulletCount 56 the highest slot used is 55, so the shared
                        // array needs at least 56 bullets.
                        ToolSet.bossBulletSpecialArray[shootIndex].Fire(emitPosition, speed * shotDirection1, this.colorIndex);
                        ToolSet.bossBulletSpecialArray[shootIndex + 1].Fire(emitPosition, -(speed * shotDirection1), this.colorIndex);
                        ToolSet.bossBulletSpecialArray[shootIndex + 2].Fire(emitPosition, speed * shotDirection2, this.colorIndex);
                        ToolSet.bossBulletSpecialArray[shootIndex + 3].Fire(emitPosition, -(speed * shotDirection2), this.colorIndex);
                        ToolSet.bossBulletSpecialArray[shootIndex + 4].Fire(emitPosition, speed * shotDirection3, this.colorIndex);
                        ToolSet.bossBulletSpecialArray[shootIndex + 5].Fire(emitPosition, -(speed * shotDirection3), this.colorIndex);
                        ToolSet.bossBulletSpecialArray[shootIndex + 6].Fire(emitPosition, speed * shotDirection4, this.colorIndex);
                        ToolSet.bossBulletSpecialArray[shootIndex + 7].Fire(emitPosition, -(speed * shotDirection4), this.colorIndex);

                        shootIndex+=8;
                    }
                    break;

                case SPATTACKTYPE.BulletWave:
                    if (!attackSwitch)
                    {
                        actionDelay = 100;
                        this.colorIndex = colorIndex;
                        isActive = true;
                        if (shootIndex == bulletCount) 
                            shootIndex = 0;
                        int speed = 16;
                        // Volleys alternate by shootIndex / 8: slots 0, 16 and 32 take the first
                        // pattern, and 8 and 24 the second. With bulletCount 40, the wrap to 0
                        // comes right after slot 32, so two first-pattern volleys are fired back
                        // to back there.
                        if (shootIndex / 8 % 2 == 0)
                        {
                            // The angle -(pi/2 + 0.2) gives a direction of about (-0.98, -0.20),
                            // so at speed 16 each bullet starts near (-15.7, -3.2) per update:
                            // left and slightly up. The start points step 20 px right and 10 px up
                            // along a diagonal, while gravityMod grows from 0.02 to 0.23, so the
                            // farther bullets bend downward harder.
                            float slightOff = -(MathHelper.PiOver2 + 0.2f); 
                            rotationMatrix1 = Matrix.CreateRotationZ(slightOff);
                            shotDirection1 = new Vector2(rotationMatrix1.M12, rotationMatrix1.M11);

                            ToolSet.ShakeScreen();
                            ToolSet.bossBulletSpecialArray[shootIndex].Fire(emitPosition + new Vector2(0, 0), speed * shotDirection1, 0.02f, this.colorIndex);
                            ToolSet.bossBulletSpecialArray[shootIndex+1].Fire(emitPosition + new Vector2(20, -10), speed * shotDirection1, 0.05f, this.colorIndex);
                            ToolSet.bossBulletSpecialArray[shootIndex+2].Fire(emitPosition + new Vector2(40, -20), speed * shotDirection1, 0.08f, this.colorIndex);
                            ToolSet.bossBulletSpecialArray[shootIndex+3].Fire(emitPosition + new Vector2(60, -30), speed * shotDirection1, 0.11f, this.colorIndex);
                            ToolSet.bossBulletSpecialArray[shootIndex+4].Fire(emitPosition + new Vector2(80, -40), speed * shotDirection1, 0.14f, this.colorIndex);
                            ToolSet.bossBulletSpecialArray[shootIndex+5].Fire(emitPosition + new Vector2(100, -50), speed * shotDirection1, 0.17f, this.colorIndex);
                            ToolSet.bossBulletSpecialArray[shootIndex+6].Fire(emitPosition + new Vector2(120, -60), speed * shotDirection1, 0.2f, this.colorIndex);
                            ToolSet.bossBulletSpecialArray[shootIndex+7].Fire(emitPosition + new Vector2(140, -70), speed * shotDirection1, 0.23f, this.colorIndex);
                        }
                        else
                        {
                            // The mirror pattern: the direction is about (-0.98, 0.20), left and
                            // slightly down, and a negative gravityMod pulls the bullets upward.
                            // The diagonal is walked from its far end, so the strongest pull,
                            // -0.23, goes to the bullet at the emit point.
                            float slightOff = -(MathHelper.PiOver2 - 0.2f);
                            rotationMatrix1 = Matrix.CreateRotationZ(slightOff);
                            shotDirection1 = new Vector2(rotationMatrix1.M12, rotationMatrix1.M11); ToolSet.ShakeScreen();
                            ToolSet.bossBulletSpecialArray[shootIndex].Fire(emitPosition + new Vector2(140, -70), speed * shotDirection1, -0.02f, this.colorIndex);
                            ToolSet.bossBulletSpecialArray[shootIndex+1].Fire(emitPosition + new Vector2(120, -60), speed * shotDirection1, -0.05f, this.colorIndex);
                            ToolSet.bossBulletSpecialArray[shootIndex+2].Fire(emitPosition + new Vector2(100, -50), speed * shotDirection1, -0.08f, this.colorIndex);
                            ToolSet.bossBulletSpecialArray[shootIndex+3].Fire(emitPosition + new Vector2(80, -40), speed * shotDirection1, -0.11f, this.colorIndex);
                            ToolSet.bossBulletSpecialArray[shootIndex+4].Fire(emitPosition + new Vector2(60, -30), speed * shotDirection1, -0.14f, this.colorIndex);
                            ToolSet.bossBulletSpecialArray[shootIndex+5].Fire(emitPosition + new Vector2(40, -20), speed * shotDirection1, -0.17f, this.colorIndex);
                            ToolSet.bossBulletSpecialArray[shootIndex+6].Fire(emitPosition + new Vector2(20, -10), speed * shotDirection1, -0.2f, this.colorIndex);
                            ToolSet.bossBulletSpecialArray[shootIndex+7].Fire(emitPosition + new Vector2(0, 0), speed * shotDirection1, -0.23f, this.colorIndex);
                        }

                        shootIndex += 8;                    
                    }
                    else
                    {
                        // The skull-wall branch: the wall starts doing damage once actionTimer
                        // passes this 3000 ms, and the switch picks its rectangle by difficulty.
                        actionDelay = 3000;
                        switch (ToolSet.DIFFICULTY)
                        {
                            // Example: on NORMAL, if the two Next calls return 3 and 1, the wall
                            // is the 200 by 200 square at (340, 260). BEGINNER instead places a
                            // 300 by 300 square against the top edge. A difficulty not listed
                            // keeps the previous bounds.
                            case ToolSet.Difficulty.BEGINNER: bounds = new Rectangle(ToolSet.rnd.Next(40, 640), 0, 300, 300); break;
                            case ToolSet.Difficulty.EASY: bounds = new Rectangle(40 + 100 * ToolSet.rnd.Next(8), 410, 200, 200); break;
                            case ToolSet.Difficulty.NORMAL: bounds = new Rectangle(40 + 100 * ToolSet.rnd.Next(8), 110 + 150 * ToolSet.rnd.Next(3), 200, 200); break;
                            case ToolSet.Difficulty.RIDICULOUS: bounds = new Rectangle(40 + 100 * ToolSet.rnd.Next(8), 135 + 150 * ToolSet.rnd.Next(3), 150, 150); break;
                            case ToolSet.Difficulty.MASOCHISTIC: bounds = new Rectangle(40 + 100 * ToolSet.rnd.Next(8), 135 + 75 * ToolSet.rnd.Next(5), 150, 150); break;
                        }
                        // The wall corners are stored as fractions of the display resolution; for
                        // example, a Left of 340 on a 1360-pixel-wide display gives 0.25.
                        ToolSet.SkullWallStart = new Vector2((float)bounds.Left / ToolSet.displayResolution.X, (float)bounds.Top / ToolSet.displayResolution.Y);
                        ToolSet.SkullWallEnd = new Vector2((float)bounds.Right / ToolSet.displayResolution.X, (float)bounds.Bottom / ToolSet.displayResolution.Y);
                        isActive = true;
                        ToolSet.SkullWallActive = true;
                    }
                    break;
            }
        }

        public void Reset()
        {
            // Reset and Deactivate clear the same per-type state. Reset also recomputes
            // bulletCount through Load, and actionTimer is cleared only for BulletWave.
            shootIndex = 0;
            switch (SpAttackType)
            {
                case SPATTACKTYPE.BulletWave:
                    actionTimer = 0;
                    ToolSet.SkullWallActive = false;
                    ToolSet.SkullWallDamaging = false;
                    ToolSet.SkullWallTransparency = 0.0f;
                    isActive = false;
                    isAttacking = false;
                    break;
                case SPATTACKTYPE.BulletRain:
                    isActive = false;
                    break;
                case SPATTACKTYPE.BulletSpiral:
                    isActive = false;
                    break;
            }
            Load();
        }

        public void Deactivate()
        {
            shootIndex = 0;
            switch (SpAttackType)
            {
                case SPATTACKTYPE.BulletWave:
                    actionTimer = 0;
                    ToolSet.SkullWallActive = false;
                    ToolSet.SkullWallDamaging = false;
                    ToolSet.SkullWallTransparency = 0.0f;
                    isActive = false;
                    isAttacking = false;
                    break;
                case SPATTACKTYPE.BulletRain:
                    isActive = false;
                    break;
                case SPATTACKTYPE.BulletSpiral:
                    isActive = false;
                    break;
            }
            // This parks every bullet in the shared array, not only this attack's bulletCount
            // slots, so deactivating any attack also clears bullets another attack fired.
            if (ToolSet.bossBulletSpecialArray != null)
            for (int i = 0; i < ToolSet.bossBulletSpecialArray.Length; i++)
            {
                ToolSet.bossBulletSpecialArray[i].Reset();
            }
        }

        public void Update(GameTime gameTime)
        {
            if (isActive)
            {
                // ElapsedGameTime.Milliseconds is the whole-millisecond part of the frame time, so
                // a 16.7 ms frame adds 16.
                actionTimer += gameTime.ElapsedGameTime.Milliseconds;

                switch (SpAttackType)
                {
                    case SPATTACKTYPE.BulletWave:
                        if (attackSwitch)
                        {
                            // Before damage, the wall fades in over 1500 ms. Once it is damaging,
                            // it fades out linearly over 250 ms past actionDelay; for example, at
                            // actionTimer 3125 its transparency is 0.5.
                            if (!ToolSet.SkullWallDamaging)
                                ToolSet.SkullWallTransparency = MathHelper.Clamp((float)actionTimer / 1500.0f, 0.0f, 1.0f);
                            else
                                ToolSet.SkullWallTransparency = 1.0f - (((float)actionTimer - (float)actionDelay)/ 250.0f);
                            // Pulses happen only when actionTimer lands exactly on a multiple of
                            // 90. With 16 ms steps that is at 720, 1440 and 2160, which play the
                            // spawning sound and flash, and at 2880, which plays the active sound.
                            if (actionTimer % 90 == 0)
                            {
                                // WALL SPAWNING SOUND
                                if (actionTimer < 2200)
                                {
                                    SoundManager.Play(0);
                                    ToolSet.SkullWallFlashing = true;
                                    ToolSet.ShakeScreen();
                                    flashTimer = 4;
                                }
                                else
                                    SoundManager.Play(2); // WALL ACTIVE SOUND
                            }
                            // Setting flashTimer to 4 keeps the flash on for four more updates
                            // after a pulse.
                            if (flashTimer > 0)
                                flashTimer--;
                            else
                                ToolSet.SkullWallFlashing = false;

                            // This reads isAttacking as the previous update left it, so the shake
                            // lands on the update after damage begins.
                            if(isAttacking)
                                ToolSet.ShakeScreen();

                            // isAttacking is true only while actionTimer is in (actionDelay,
                            // actionDelay + 10], one or two updates at usual frame times.
                            // SkullWallDamaging stays set until the wall ends at actionDelay +
                            // 250.
                            if (actionTimer > actionDelay)
                            {
                                isAttacking = true;
                                ToolSet.SkullWallDamaging = true;
                            }
                            if (actionTimer > actionDelay + 10)
                            {
                                isAttacking = false;
                            }
                            // The end of the wall puts everything back to the idle state that
                            // Reset gives BulletWave. Clearing isActive stops later Update calls
                            // from advancing the timer.
                            if (actionTimer > (actionDelay + 250))
                            {
                                actionTimer = 0;
                                ToolSet.SkullWallActive = false;
                                ToolSet.SkullWallDamaging = false;
                                ToolSet.SkullWallTransparency = 0.0f;
                                isActive = false;
                                isAttacking = false;
                            }
                        }

                        // Wave bullets keep moving and emitting trail particles while the wall is
                        // shown, though Draw skips them then. The trail emitter at index i belongs
                        // to bullet i and is recolored to match it every update.
                        if (ToolSet.bossBulletSpecialArray != null)
                            for (int i = 0; i < bulletCount; i++)
                            {
                                if (ToolSet.bossBulletSpecialArray[i].isActive)
                                {
                                    ToolSet.bossBulletSpecialArray[i].Update(gameTime);
                                    ToolSet.bossBulletTrailSpecialArray[i].SetColor(ToolSet.bossBulletSpecialArray[i].colorIndex);
                                    ToolSet.bossBulletTrailSpecialArray[i].AddParticles(ToolSet.bossBulletSpecialArray[i].position);
                                }
                            }
                        break;

                    // For BulletRain and BulletSpiral, nothing in Update clears isActive, so they
                    // keep updating until Reset or Deactivate.
                    case SPATTACKTYPE.BulletRain:
                        if (ToolSet.bossBulletSpecialArray != null)
                            for (int i = 0; i < bulletCount; i++)
                            {
                                if (ToolSet.bossBulletSpecialArray[i].isActive)
                                {
                                    ToolSet.bossBulletSpecialArray[i].Update(gameTime);
                                    ToolSet.bossBulletTrailSpecialArray[i].SetColor(ToolSet.bossBulletSpecialArray[i].colorIndex);
                                    ToolSet.bossBulletTrailSpecialArray[i].AddParticles(ToolSet.bossBulletSpecialArray[i].position);
                                }
                            }
                        break;

                    case SPATTACKTYPE.BulletSpiral:
                        if (ToolSet.bossBulletSpecialArray != null)
                            for (int i = 0; i < bulletCount; i++)
                            {
                                if (ToolSet.bossBulletSpecialArray[i].isActive)
                                {
                                    ToolSet.bossBulletSpecialArray[i].Update(gameTime);
                                    ToolSet.bossBulletTrailSpecialArray[i].SetColor(ToolSet.bossBulletSpecialArray[i].colorIndex);
                                    ToolSet.bossBulletTrailSpecialArray[i].AddParticles(ToolSet.bossBulletSpecialArray[i].position);
                                }
                            }
                        break;

                }
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // A bullet's own Draw has no isActive test, so the checks here are what keep parked
            // bullets from being drawn.
            if (isActive)
            {
                switch (SpAttackType)
                {
                    case SPATTACKTYPE.BulletWave:
                        if (ToolSet.bossBulletSpecialArray != null && !attackSwitch)
                            for (int i = 0; i < bulletCount; i++)
                            {
                                if (ToolSet.bossBulletSpecialArray[i].isActive)
                                    ToolSet.bossBulletSpecialArray[i].Draw(spriteBatch);
                            }
                        break;

                    case SPATTACKTYPE.BulletRain:
                        if (ToolSet.bossBulletSpecialArray != null)
                            for (int i = 0; i < bulletCount; i++)
                            {
                                if (ToolSet.bossBulletSpecialArray[i].isActive)
                                    ToolSet.bossBulletSpecialArray[i].Draw(spriteBatch);
                            }
                        break;

                    case SPATTACKTYPE.BulletSpiral:
                        if (ToolSet.bossBulletSpecialArray != null)
                            for (int i = 0; i < bulletCount; i++)
                            {
                                if (ToolSet.bossBulletSpecialArray[i].isActive)
                                    ToolSet.bossBulletSpecialArray[i].Draw(spriteBatch);
                            }
                        break;
                }
            }
        }
    }
}
