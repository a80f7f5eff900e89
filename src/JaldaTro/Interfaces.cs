namespace JaldaTro
{
    /// <summary>
    /// A request queued in CommandInvoker and run once.
    /// </summary>
    public interface ICommand
    {
        void Execute();
    }

    /// <summary>
    /// A task run by an ActionController: Start once, Update each frame until IsDone, then End.
    /// </summary>
    public interface IAction
    {
        void Start();
        void Update();
        void End();
        bool IsDone();
    }

    /// <summary>
    /// A state of StateMachine; StateCheck tells whether the state may be entered now.
    /// </summary>
    public interface State
    {
        void Enter();
        void Update();
        void Exit();
        bool StateCheck();
    }

    /// <summary>
    /// An effect run by StatusEffectsController; End removes it from the controller.
    /// </summary>
    public interface IStatusEffect
    {
        void Start(StatusEffectsController statusEffectsController);
        void Update();
        void End();
    }
}

// Namespaces imported by some files; the types they use live in JaldaTro.
namespace JaldaTro.Events { }
namespace JaldaTro.Actions { }
