/*
 * Two-value marker of whose turn it is: player or enemy.
 */
namespace BRAVARO
{
    public enum Turn
    {
        TURN_PLAYER,
        TURN_ENEMY
    }
}
