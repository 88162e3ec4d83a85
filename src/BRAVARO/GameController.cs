using System;
using System.Collections.Generic;
using UnityEngine;

namespace BRAVARO
{
    /// <summary>
    /// Takes the player's move from the arrow keys, passes the turn and counts the turns taken.
    /// </summary>
    public class GameController : MonoSingleton<GameController>
    {
        public List<Player> m_players;

        // In the order of Direction.
        private static readonly KeyCode[] s_moveKeys =
            { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow };

        private Turn m_turn = Turn.TURN_PLAYER;
        private int m_turnCount;

        void Start()
        {
            m_players = new List<Player>(FindObjectsOfType<Player>());
        }

        void Update()
        {
            // No enemy has moves of its own, so the enemies' turn hands straight back.
            if (m_turn == Turn.TURN_ENEMY)
            {
                m_turn = Turn.TURN_PLAYER;
            }

            int key = Array.FindIndex(s_moveKeys, Input.GetKeyDown);
            if (key < 0 || m_players.Exists(player => player.IsMoving))
            {
                return;
            }

            Direction direction = (Direction)key;
            bool moved = false;
            foreach (Player player in m_players)
            {
                NodeConnection node = player.CurrentNode.GetComponent<NodeConnection>();
                Transform target = new[] { node.Up, node.Down, node.Left, node.Right }[(int)direction];
                // A player with no link that way stays where it is.
                if (target)
                {
                    player.MovingDirection = direction;
                    player.TargetTransform = target;
                    player.TargetPosition = target.position;
                    player.CurrentNode = target;
                    player.IsMoving = true;
                    moved = true;
                }
            }

            // A key that moves nobody counts no turn.
            if (moved)
            {
                m_turnCount++;
            }
        }

        /// <summary>
        /// Called once per player per move, and again while resting in a box.
        /// </summary>
        public void SwitchEnemyTurn()
        {
            m_turn = Turn.TURN_ENEMY;
        }

        public bool ArePlayersInSamePosition()
        {
            return m_players.TrueForAll(player => player.CurrentPosition == m_players[0].CurrentPosition);
        }

        public bool WasOptimalPathFound(int optimalPathCount)
        {
            return m_turnCount <= optimalPathCount;
        }

        public bool WasNipCollected()
        {
            return m_players.Exists(player => player.NipCollected());
        }
    }
}
