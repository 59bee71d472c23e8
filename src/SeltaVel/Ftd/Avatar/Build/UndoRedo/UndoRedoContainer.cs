/*
 * Keeps undo and redo history as a doubly linked list headed by a dummy node. current points at
 * the last applied command, and currentIndex counts from -1 at the dummy. Registering links a new
 * node after current; Undo steps current back and Redo steps it forward, executing again. Each
 * command can also carry its own Next chain, so one history entry can stand for several commands.
 * ProcessDisconnection uses those chains to merge entries made within 1.1 seconds of each other,
 * so they are undone together. The search and pop helpers let commands find and join earlier
 * entries.
 */
using SeltaVel.Core.Help;

namespace SeltaVel.Ftd.Avatar.Build.UndoRedo
{
    public class UndoRedoContainer
    {
        /// <summary>
        /// This sentinel sits before the first real command; Undo stops at index -1 and never
        /// undoes it.
        /// </summary>
        private readonly ListNode<ICommand> dummy = new ListNode<ICommand>(new EmptyCommand());
        private int maxCommandCount = int.MaxValue;
        private int currentIndex = -1;
        private ListNode<ICommand> current;
        private int length;
        public Callback NewCommandEvent = new Callback("New Command Added");

        public UndoRedoContainer()
        {
            current = dummy;
        }

        public void Register(ICommand command)
        {
            command.StartTime.Now();
            if (currentIndex == maxCommandCount)
            {
                dummy.next = dummy.next.next;
                dummy.next.next.prev = dummy;
            }
            // Overwriting current.next discards any entries that were available to redo.
            current.next = new ListNode<ICommand>(command, current);
            current = current.next;
            currentIndex++;
            length = currentIndex + 1;
            NewCommandEvent.CallMyEvent();
        }

        public void ExecuteAndRegister(ICommand command)
        {
            command.Execute();
            Register(command);
        }

        public bool ExecuteAndRegisterIfSuccess(ICommandWithSuccess command)
        {
            // The command is stamped and executed before success is checked, so a failed command
            // has still run Execute but is not recorded.
            command.StartTime.Now();
            command.Execute();
            if(!command.Success) return false;
            Register(command);
            return true;
        }

        public void Undo()
        {
            if (currentIndex == -1) return;
            // Merging happens before undo, so joined entries are reverted together.
            ProcessDisconnection();
            current.value.Undo();
            // Cleared so that a later execution can be told apart from the first one.
            current.value.IsFirstExecute = false;
            current = current.prev;
            currentIndex--;
        }

        /// <summary>
        /// The case, when disconnection occurs should be handled specially to prevent disconnection of block and then
        /// old block remove after 1,1 second. 
        /// </summary>
        public void ProcessDisconnection()
        {
            var comm = GetCurrentCommand();
            if (!(comm is ICauseOfDisconnection)) return;

            // Find the first disconnection command in the current entry's Next chain. Without one,
            // there is nothing to merge.
            while (true)
            {
                comm = comm.Next;
                if (comm is IDisconnectionCommand) break;
                if (comm == null) return;
            }

            var time = comm.StartTime.Last;
            while (true)
            {
                var command = GetPrevCommand();
                // Each pass compares the previous entry's start with the latest disconnection
                // time. With time 10.0, an entry stamped 9.2 (0.8 apart) is merged and one stamped
                // 8.8 (1.2 apart) ends the loop.
                if(time - command.StartTime.Last >= 1.1f) return;
                // If the previous entry's chain holds a disconnection, its time becomes the
                // reference for the next step back.
                while (command.Next != null)
                {
                    command = command.Next;
                    if (command is IDisconnectionCommand)
                    {
                        time = command.StartTime.Last;
                        break;
                    }
                }

                // The current entry is unlinked from the history and appended to the end of the
                // previous entry's chain, which then becomes current.
                command.GetLast().Next = PopCurrentCommand();
            }
        }

        public void Redo()
        {
            // There is nothing to redo when current is the last node.
            if (current.next == null) return;
            current = current.next;
            current.value.Execute();
            currentIndex++;
        }

        /// <summary>
        /// All history is dropped; nodes after the dummy become unreachable.
        /// </summary>
        public void Clear()
        {
            current = dummy;
            dummy.next = null;
            dummy.prev = null;
            currentIndex = -1;
            length = 0;
        }

        public ICommand GetCurrentCommand() => current.value;

        public ICommand GetPrevCommand() => current.prev?.value;

        public ICommand GetNextCommand() => current.next?.value;
        
        /// <summary>
        /// Returns null at the dummy. Otherwise it unlinks current and moves back one node,
        /// shrinking the history by one.
        /// </summary>
        public ICommand PopCurrentCommand()
        {
            if (current == dummy) return null;
            var command = current.value;
            current.prev.next = current.next;
            if (current.next != null) current.next.prev = current.prev;
            current = current.prev;
            currentIndex--;
            length--;
            return command;
        }

        /// <summary>
        /// Searches from current back to the dummy, including both, and returns default when
        /// nothing matches.
        /// </summary>
        public T FindCommandBackwards<T>(System.Predicate<T> condition) where T : ICommand
        {
            var current = this.current;
            while (current != null)
            {
                if (current.value is T com && condition(com)) return com;
                current = current.prev;
            }

            return default;
        }

        /// <summary>
        /// Searches from current towards the redo entries, including current, and returns default
        /// when nothing matches.
        /// </summary>
        public T FindCommandForwards<T>(System.Predicate<T> condition) where T : ICommand
        {
            var current = this.current;
            while (current != null)
            {
                if (current.value is T com && condition(com)) return com;
                current = current.next;
            }

            return default;
        }
    }

    public class ListNode<T>
    {
        public T value;
        public ListNode<T> prev;
        public ListNode<T> next;

        public ListNode(T value)
        {
            this.value = value;
        }

        public ListNode(T value, ListNode<T> previous)
        {
            this.value = value;
            this.prev = previous;
        }
    
    }
}
