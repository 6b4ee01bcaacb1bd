/*
 * Drives a NavMeshAgent chaser through a small state machine. It waits until Pursue gives it a
 * target, then each frame re-aims the agent at the target's current position. Any trigger contact
 * while triggering is enabled switches it to catch. Catch sets the Animator's Speed to zero,
 * reports a lost maze once, and then stops the agent on every later frame. When a ParentMaze is
 * set, Update does nothing until the maze's gameStart flag is true.
 */
using UnityEngine;

public class PursueTarget : MonoBehaviour
{
    public NavMeshAgent sourceNavMeshAgent;
    public Transform targetPlayer;
    public bool triggerEnable;
    public bool findEnemy;

	/// <summary>
	/// Base agent speed; while pursuing it is multiplied by the maze's pursueSpeedScale, so a scale
	/// of 2 gives 3.5 * 2 = 7.
	/// </summary>
	float MOVE_SPEED = 3.5f;
    
	public enum BehaviourState
    {
	    BS_WaitTarget,
        BS_PursueTarget,
	    BS_CatchTarget,
        BS_Done,
        
        Unknown,
    }
	
	BehaviourState currentState;

	public Maze ParentMaze { get; set; }

    private void Start()
    {
        sourceNavMeshAgent = gameObject.GetComponent<NavMeshAgent>();
        // Speed is set here only if a target was already assigned before Start; otherwise Update
        // sets it once pursuit begins.
        if (sourceNavMeshAgent != null && targetPlayer)
        {
            sourceNavMeshAgent.speed = MOVE_SPEED;
        }

        currentState = BehaviourState.BS_WaitTarget;
    }

    // Update is called once per frame
    void Update()
    {
        if (sourceNavMeshAgent == null)
        {
            return;
        }
        // With no maze, Update runs on whatever triggerEnable holds; with a maze, frames are
        // skipped until gameStart, after which triggerEnable stays true.
        if (!triggerEnable && ParentMaze != null)
        {
            if (ParentMaze.gameStart)
            {
                triggerEnable = true;
            }
            else
            {
                return;
            }
        }

        switch (currentState)
        {
            // Nothing here changes state; only Pursue or a trigger contact leaves this state.
            case BehaviourState.BS_WaitTarget:
          	    break;  
            case BehaviourState.BS_PursueTarget:
            {
                  if (targetPlayer != null && sourceNavMeshAgent != null)
                  {
                      // Speed is recomputed every frame so a change to pursueSpeedScale takes
                      // effect at once.
                      sourceNavMeshAgent.speed = ParentMaze != null ? MOVE_SPEED * ParentMaze.pursueSpeedScale : MOVE_SPEED;
                      sourceNavMeshAgent.destination = targetPlayer.position;
                  }
            }
                break;
            case BehaviourState.BS_CatchTarget:
                {
                    Animator anim = GetComponent<Animator>();
                    if (anim != null)
                    {
                        anim.SetFloat("Speed", 0.0f);
                    }
                    if (ParentMaze != null)
                    {
                        ParentMaze.OnMazeDone(false, string.Empty);
                    }
                    // Moving to BS_Done makes this case run only once, so OnMazeDone is not
                    // reported again on later frames.
                    currentState = BehaviourState.BS_Done;
                }
          	    break;
            case BehaviourState.BS_Done:
                if (sourceNavMeshAgent != null)
                {
                    // Stop is called again on every frame spent in BS_Done.
                    sourceNavMeshAgent.Stop();
                }
          	    break;
            default:
          	    break;
        }
    }

    void OnTrigger(Collider collider)
    {
        Debug.Log(" OnTrigger " + Time.realtimeSinceStartup);

    }

    void OnTriggerStay(Collider collider)
    {
        TriggerUpdate(collider);
    }
    void OnTriggerEnter(Collider collider)
    {
        
        TriggerUpdate(collider);
    }

    public void TriggerEnable(bool bEnable)
    {
        triggerEnable = bEnable;
    }

    public void Pursue(Transform target)
    {
        // findEnemy latches on the first non-null target, so later calls are ignored even if no
        // agent was found for that one.
        if (!findEnemy && target != null)
        {
            if (sourceNavMeshAgent == null)
            {
                sourceNavMeshAgent = GetComponent<Collider>().gameObject.GetComponent<NavMeshAgent>();
            }
            if (sourceNavMeshAgent != null)
            {
                targetPlayer = target;

                sourceNavMeshAgent.SetDestination(target.position);
                currentState = BehaviourState.BS_PursueTarget;
            }

            findEnemy = true;
        }
    }

    void TriggerUpdate(Collider collider)
    {
        // Both trigger enter and stay land here; a catch can happen from any state but BS_Done,
        // including before Pursue was called.
        if (triggerEnable && currentState != BehaviourState.BS_Done)
        {
            currentState = BehaviourState.BS_CatchTarget;
        }
    }
}
