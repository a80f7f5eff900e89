namespace Sydetec
{
    /// <summary>
    /// NPC behaviour reading its Sensor: attacks the first living hostile character in range,
    /// otherwise walks to the first enemy sound heard. Disabled on a dead character.
    /// </summary>
    public class BehaviorBasic : BehaviorBase
    {
        public Sensor sensor;

        protected override void Update()
        {
            base.Update();
            if (hasAction || character.isDead)
            {
                return;
            }
            for (int i = 0; i < sensor.charactersInRange.Count; i++)
            {
                CharacterController other = sensor.charactersInRange[i];
                if (!other.isDead && GameManager.instance.factionManager.IsEnemy(character.faction, other.faction))
                {
                    ExecuteAction(CharacterActions.RangedAttack, other.GetComponent<SelectableObject>(), other.gameObject);
                    return;
                }
            }
            // Idle: stopped, or a fresh agent with no path yet (not stopped).
            if (sensor.soundsHeard.Count > 0 && (character.navMeshAgent.isStopped || !character.navMeshAgent.hasPath))
            {
                character.MoveToPosition(sensor.soundsHeard[0], walkSpeed);
            }
        }
    }
}
