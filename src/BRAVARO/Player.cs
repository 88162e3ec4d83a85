/*
 * Moves a player piece smoothly toward a target position and reacts to what it touches: enemies,
 * another player, boxes and catnip. Other code sets TargetPosition and IsMoving. Update then steps
 * the piece toward the target each frame. On arrival it clears IsMoving, triggers the idle
 * animation and calls SwitchEnemyTurn on the GameController singleton. Box handling is split
 * across three trigger callbacks. Entering a box marks IsInsideBox and turns on the box glow.
 * Staying in it while stopped hides the player and opens the box. Leaving it while moving closes
 * the box. Win and loss are reported to the LevelManager found on the UICanvas object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BRAVARO
{
    public class Player : MonoBehaviour
    {
        public Transform m_currentNode;
        public float m_playerMovingSpeed = 1f;

        private bool m_isMoving;
        private bool m_endMove;
        private Vector3 m_targetPosition;
        private bool m_onPressurePlate;
        private bool m_isDead;
        private bool m_isInsideBox;
        private Transform m_targetTransform;
        private Direction m_movingDirection;

        public AudioClip m_nipCollectSound;
        private bool m_nipCollected;
        private LevelManager lvManager;

        /// <summary>
        /// The setter keeps m_endMove as the inverse of m_isMoving. Before the first assignment,
        /// both are false, so HasEndMove stays false until IsMoving has been set at least once.
        /// </summary>
        public bool IsMoving
        {
            get { return m_isMoving; }
            set
            {
                m_isMoving = value;
                if (m_isMoving)
                {
                    m_endMove = false;
                }
                else
                {
                    m_endMove = true;
                }
            }
        }

        public Vector3 CurrentPosition
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Vector3 TargetPosition
        {
            get { return m_targetPosition; }
            set { m_targetPosition = value; }
        }

        public bool OnPressurePlate
        {
            get { return m_onPressurePlate; }
            set { m_onPressurePlate = value; }
        }

        public bool IsDead
        {
            get { return m_isDead; }
            set { m_isDead = value; }
        }

        public bool HasEndMove
        {
            get { return m_endMove; }
        }

        public Transform TargetTransform
        {
            get { return m_targetTransform; }
            set { m_targetTransform = value; }
        }

        public Direction MovingDirection
        {
            get { return m_movingDirection; }
            set { m_movingDirection = value; }
        }

        public bool IsInsideBox
        {
            get { return m_isInsideBox; }
            set { m_isInsideBox = value; }
        }

        public Transform CurrentNode
        {
            get { return m_currentNode; }
            set { m_currentNode = value; }
        }

        public bool NipCollected()
        {
            return m_nipCollected;
        }

        private void Awake()
        {
            // If no object named UICanvas exists, Find returns null and Awake throws. The win and
            // loss calls below depend on this lookup.
            lvManager = GameObject.Find("UICanvas").GetComponent<LevelManager>();
        }

        // Start is called before the first frame update
        void Start()
        {
            IsInsideBox = false;
            // Snaps the piece onto its starting node, so m_currentNode must be assigned before
            // play.
            transform.position = CurrentNode.position;
        }

        private void ToggleColliderAndSprite(bool isOn)
        {
            transform.GetComponent<BoxCollider2D>().enabled = isOn;
            gameObject.GetComponent<SpriteRenderer>().enabled = isOn;
        }

        // Update is called once per frame
        void Update()
        {
            if (IsMoving)
            {
                // Re-shows a player that was hidden inside a box as soon as it starts moving out
                // again.
                ToggleColliderAndSprite(true);
                // MoveTowards never overshoots. For example, with speed 1 and a frame time of
                // 0.02, each frame moves 0.02 units, so a target 1 unit away is reached in 50
                // frames.
                transform.position = Vector2.MoveTowards(CurrentPosition, TargetPosition,
                    Time.deltaTime * m_playerMovingSpeed);
                if (transform.position == TargetPosition)
                {
                    IsMoving = false;
                    transform.GetComponent<Animator>().SetTrigger("IsIdle");
                    // When a move ends inside a box, the turn switch comes from OnTriggerStay2D
                    // instead of from here.
                    if (!IsInsideBox)
                    {
                        MonoSingleton<GameController>.GetInstance().SwitchEnemyTurn();
                    }
                }
            }
        }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            if (collider.tag == "Enemy")
            {
                IsDead = true;
                // The player is removed from the controller's m_players list before it is
                // destroyed, so that list no longer holds it.
                MonoSingleton<GameController>.GetInstance().m_players.Remove(this);
                Destroy(gameObject);
                lvManager.Loss();
            }
            else if (collider.tag == "Player")
            {
                // Touching another Player-tagged collider destroys this player and reports a win.
                Destroy(gameObject);
                lvManager.Win();
            }
            else if (collider.tag == "Box")
            {
                // Entering a box only marks the player and lights the box. Hiding waits for
                // OnTriggerStay2D once movement has stopped.
                IsInsideBox = true;
                collider.GetComponent<GlowController>().enabled = true;
            }
            else if (collider.tag == "Nip")
            {
                // The catnip pickup is disabled rather than destroyed, so it cannot trigger again.
                // After this, NipCollected() returns true.
                GetComponent<AudioSource>().PlayOneShot(m_nipCollectSound);
                collider.GetComponent<SpriteRenderer>().enabled = false;
                collider.GetComponent<BoxCollider2D>().enabled = false;
                m_nipCollected = true;
            }
        }

        private void OnTriggerStay2D(Collider2D collider)
        {
            // This callback runs on each physics step while the overlap lasts. The !IsMoving check
            // makes the box open only after the move has finished on the box's node.
            if (!IsMoving && collider.tag == "Box")
            {
                ToggleColliderAndSprite(false);
                collider.GetComponent<AudioSource>().Play();
                collider.GetComponent<Animator>().Play("ANI_Cardboard_Box_Open", -1, 0f);

                // A win is also reported when the GameController says the players share a
                // position.
                if (MonoSingleton<GameController>.GetInstance().ArePlayersInSamePosition())
                {
                    lvManager.Win();
                }

                MonoSingleton<GameController>.GetInstance().SwitchEnemyTurn();
            }
        }

        private void OnTriggerExit2D(Collider2D collider)
        {
            // Only an exit made while moving closes the box. Exits while the player stands still
            // leave it open.
            if (IsMoving && collider.tag == "Box")
            {
                collider.GetComponent<GlowController>().enabled = false;
                collider.GetComponent<Animator>().Play("ANI_Cardboard_Box_Close", -1, 0f);
                IsInsideBox = false;
            }
        }
    }
}
