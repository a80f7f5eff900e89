namespace Sydetec
{
    public enum ItemType
    {
        simple,
        weapon,
        consumable,
        trap
    }

    /// <summary>
    /// Each type has its own sprite in ActivityMessage.
    /// </summary>
    public enum ActivityMsgType
    {
        Clue,
        NewTask,
        CompletedTask,
        ItemPickup,
        Help,
        QuestStarted,
        QuestCompleted
    }

    public enum ClueTriggerType
    {
        OR,
        AND
    }

    /// <summary>
    /// Clues: the task's clue lists decide; ExternalTrigger: only commands (QuestTask) do.
    /// </summary>
    public enum TaskRule
    {
        Clues,
        ExternalTrigger
    }

    /// <summary>
    /// The value is the index into FactionManager.factionList and each stance list.
    /// </summary>
    public enum Factions
    {
        Player,
        Civilians,
        Criminals
    }

    public enum CharacterActions
    {
        Dialog,
        PickupItem,
        LookAt,
        RangedAttack,
        MeleeAttack,
        OpenContainer,
        Heal,
        OpenDoor,
        Unlock,
        Lockpick,
        Use,
        Hack,
        Steal,
        Drop,
        EnterVehicle
    }

    public enum SelectableType
    {
        Character,
        Item,
        Object,
        Vehicle
    }

    public enum SoundType
    {
        weaponFire,
        footstep
    }

    public enum ToogleUiAction
    {
        Show,
        Hide
    }

    public enum TaskAction
    {
        Add,
        Complete,
        Cancel
    }

    public enum StoryVarType
    {
        Boolean,
        String,
        Integer,
        Float
    }

    public enum barterAction
    {
        buy,
        sell
    }

    public enum barterWindowAction
    {
        none,
        open,
        close
    }
}
