/*
 * Builds the three character prefabs and the library entries that pair each prefab with a name and
 * an unlock type. Each prefab has a Character on the root, a Hop child with the hop clips, a Body
 * under Hop with the idle and walk clips and a collider, two leg pivots, and a
 * CharacterAnimController. The controller's clip set is written into its private field by
 * reflection.
 */
using System.Reflection;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The character prefabs of the CharacterLibrary: item 0 is free, one unlocks for SC, one for an ad.
    /// </summary>
    public static class Characters
    {
        public static CharacterLibraryItem[] LibraryItems()
        {
            // Array order is library order, and the free entry comes first.
            return new[]
            {
                Item("Walker", CharacterLibraryItem.UnlockType.Free),
                Item("Sugar", CharacterLibraryItem.UnlockType.SC),
                Item("Dancer", CharacterLibraryItem.UnlockType.Ad)
            };
        }

        static CharacterLibraryItem Item(string name, CharacterLibraryItem.UnlockType unlock)
        {
            // A new prefab is built for each entry, and the entry keeps the Character component
            // from its root.
            return new CharacterLibraryItem { Character = Prefab(name).GetComponent<Character>(), Name = name, Unlock = unlock };
        }

        /// <summary>A figure: body and hop animations, two legs at foot height, a body collider.</summary>
        static GameObject Prefab(string name)
        {
            return Build.Prefab("Character_" + name, go =>
            {
                Character character = go.AddComponent<Character>();
                character.m_name = name;

                // Body is a child of Hop, so whatever the hop animation does to Hop carries the
                // body along.
                GameObject hop = Build.Go("Hop", go.transform);
                Build.Animation(hop, Build.Anim("HopStill", 0.4f), Build.Anim("HopWalk", 0.3f));
                GameObject body = Build.Go("Body", hop.transform);
                AnimationClip idle = Build.Anim("Idle", 1f, true);
                AnimationClip walkLeft = Build.Anim("WalkLeft", 0.5f, true);
                AnimationClip walkRight = Build.Anim("WalkRight", 0.5f, true);
                Build.Animation(body, idle, walkLeft, walkRight);
                BoxCollider box = body.AddComponent<BoxCollider>();
                // A centre of 0.9 and a height of 1.4 make the collider span from 0.2 to 1.6 above
                // the feet.
                box.center = new Vector3(0f, 0.9f, 0f);
                box.size = new Vector3(0.5f, 1.4f, 0.4f);

                CharacterAnimController anim = go.AddComponent<CharacterAnimController>();
                anim.m_characterAnimParent = body;
                anim.m_hopAnimParent = hop;
                // The hop clips are read back from Hop's Animation by the names given to Anim, so
                // the set holds the same clip objects that Animation plays.
                CharacterAnimations clips = new CharacterAnimations
                {
                    Idle = idle,
                    WalkLeft = walkLeft,
                    WalkRight = walkRight,
                    HopStill = hop.GetComponent<Animation>().GetClip("HopStill"),
                    HopWalk = hop.GetComponent<Animation>().GetClip("HopWalk"),
                    DieByBurningParticle = Build.Go("BurnParticle", go.transform).AddComponent<ParticleSystem>(),
                    DieByCutParticle = Build.Go("CutParticle", go.transform).AddComponent<ParticleSystem>()
                };
                // A private serialized field, as the inspector sets it.
                typeof(CharacterAnimController).GetField("Animations", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(anim, clips);

                // The legs sit at foot height, y 0, with the left leg at x -0.25 and the right at
                // +0.25. Each carries its own step particle system on the leg object itself.
                Leg(go.transform, "LegLeft", LegPivotPoint.Side.Left, -0.25f);
                Leg(go.transform, "LegRight", LegPivotPoint.Side.Right, 0.25f);
            });
        }

        static void Leg(Transform parent, string name, LegPivotPoint.Side side, float x)
        {
            LegPivotPoint leg = Build.Go(name, parent, new Vector3(x, 0f, 0f)).AddComponent<LegPivotPoint>();
            leg.LegSide = side;
            leg.m_stepParticle = leg.gameObject.AddComponent<ParticleSystem>();
        }
    }
}
