/*
 * Firing for the cannon types. When the reload timer, readiness and aim all allow, it resets the
 * timer and spawns the bullet prefab named by type and level at the cannon. It shifts that
 * bullet's local offset for some types and levels, then detaches it. Types 1 and 6 pass the bullet
 * the current target; types 3 and 5 also play a sound when sound is on.
 */
using UnityEngine;

namespace GalaxyDefenseII
{
    public class CannonControllerExtent : CannonController
    {
        protected override void CannonFire()
        {
            if (countTimeReload >= reload && isReady && isAngleReady)
            {
                // Types above 2 except 5 replay the fire animation on each shot while in the open
                // state.
                if (2 < typeOfCannon && typeOfCannon != 5 && statusAnimation == 1)
                {
                    animator.SetTrigger("fire");
                }
                // Resetting here limits shots to one per reload seconds, e.g. reload 0.5 allows at
                // most two per second.
                countTimeReload = 0;
                #region Optimize  
                // The name joins the type and level digits, e.g. type 5 at level 3 gives
                // bullets/bullet53.
                string strName = "bullets/bullet" + typeOfCannon.ToString() + levelOfCannon.ToString();
                GameObject bullet = Instantiate(Resources.Load(strName), transform.position, transform.localRotation) as GameObject;
                #endregion

                // Parenting first makes the local offsets below follow the cannon's rotation.
                bullet.transform.parent = this.transform;
                if (1 == typeOfCannon)
                {
                    bullet.GetComponent<BulletControl>().SetTarget(target);
                }
                else if (3 == typeOfCannon)
                {
                    if (1 == levelOfCannon)
                    {
                        bullet.transform.localPosition = new Vector3(0.2f, 0, 0);
                    }

                    if (StaticVariables.Instance.GameSound)
                    {
                        Instantiate(Resources.Load("sounds/soundFreeze"));
                    }

                }
                else if (5 == typeOfCannon)
                {
                    if (1 == levelOfCannon)
                    {
                        bullet.transform.localPosition = new Vector3(0.26f, -0.5f, 0);
                    }
                    else if (2 == levelOfCannon)
                    {
                        bullet.transform.localPosition = new Vector3(0f, -0.5f, 0);
                    }
                    else if (3 == levelOfCannon)
                    {
                        bullet.transform.localPosition = new Vector3(0f, -0.5f, 0);
                    }
                    else if (4 == levelOfCannon)
                    {
                        bullet.transform.localPosition = new Vector3(0f, -0.5f, 0);
                    }
                    else if (5 == levelOfCannon)
                    {
                        bullet.transform.localPosition = new Vector3(0f, -0.5f, 0);
                    }

                    if (StaticVariables.Instance.GameSound)
                    {
                        Instantiate(Resources.Load("sounds/soundLaze"));
                    }
                }
                else if (6 == typeOfCannon)
                {
                    if (1 == levelOfCannon)
                    {
                        bullet.transform.localPosition = new Vector3(0.32f, 0, 0);
                    }
                    else if (2 == levelOfCannon) 
                    {
                        bullet.transform.localPosition = new Vector3(0.32f, 0, 0);
                    }
                }
                // Detaching keeps the world position set by the offset, so the bullet no longer
                // moves with the cannon.
                bullet.transform.parent = null;

                if (6 == typeOfCannon)
                {
                    // The rocket gets its target after detaching; SetTarget also records that
                    // position as its fallback aim point.
                    bullet.GetComponent<RocketController>().SetTarget(target);
                }
            }
        }

    }
}
