/*
 * Enemy with no extra behaviour; OrbBossScript tracks these in its cores list.
 */
using UnityEngine;

public class CoreScript : Enemy
{
    
}
