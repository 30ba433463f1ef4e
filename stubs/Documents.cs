// Stand-in for the undo/redo part of the outside library Sytazo.Documents, which this repository
// does not have: only the members the editor calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sytazo.Documents
{
    /// <summary>
    /// One recorded edit that can be undone and done again.
    /// </summary>
    public interface IOperation
    {
        void Undo();

        void Redo();
    }

    /// <summary>
    /// Collects operations into one undo step; disposing it without Commit records nothing.
    /// </summary>
    public interface IUndoRedoTransaction : IDisposable
    {
        void Insert(IOperation operation);

        void Commit();
    }

    public interface IUndoRedoProvider
    {
        IUndoRedoTransaction BeginTransaction();

        void Insert(IOperation operation);

        void Undo();

        void Redo();
    }

    /// <summary>
    /// Undoes its operations in reverse order and redoes them in order.
    /// </summary>
    public class CombinationOperation : IOperation
    {
        private readonly List<IOperation> _operations;

        public CombinationOperation(IEnumerable<IOperation> operations)
        {
            _operations = operations.ToList();
        }

        public void Undo()
        {
            for (var i = _operations.Count - 1; i >= 0; i--)
            {
                _operations[i].Undo();
            }
        }

        public void Redo()
        {
            foreach (var operation in _operations)
            {
                operation.Redo();
            }
        }
    }

    /// <summary>
    /// Undo and redo stacks of steps. An operation inserted while a transaction is open joins the
    /// innermost one; a committed transaction joins the one around it, or becomes a step of its own
    /// at the outermost level, which clears the redo stack. Outside any transaction an operation
    /// is a step by itself.
    /// </summary>
    public class UndoRedoProvider : IUndoRedoProvider
    {
        private readonly Stack<IOperation> _undoStack = new Stack<IOperation>();
        private readonly Stack<IOperation> _redoStack = new Stack<IOperation>();
        private readonly List<Transaction> _openTransactions = new List<Transaction>();

        public IUndoRedoTransaction BeginTransaction()
        {
            var transaction = new Transaction(this);
            _openTransactions.Add(transaction);
            return transaction;
        }

        public void Insert(IOperation operation)
        {
            if (_openTransactions.Count > 0)
            {
                _openTransactions[_openTransactions.Count - 1].Insert(operation);
                return;
            }

            AddStep(operation);
        }

        public void Undo()
        {
            if (_undoStack.Count == 0)
            {
                return;
            }

            var step = _undoStack.Pop();
            step.Undo();
            _redoStack.Push(step);
        }

        public void Redo()
        {
            if (_redoStack.Count == 0)
            {
                return;
            }

            var step = _redoStack.Pop();
            step.Redo();
            _undoStack.Push(step);
        }

        private void AddStep(IOperation operation)
        {
            _undoStack.Push(operation);
            _redoStack.Clear();
        }

        private void Close(Transaction transaction, bool commit)
        {
            if (!_openTransactions.Remove(transaction) || !commit || transaction.Operations.Count == 0)
            {
                return;
            }

            Insert(new CombinationOperation(transaction.Operations));
        }

        private class Transaction : IUndoRedoTransaction
        {
            private readonly UndoRedoProvider _provider;

            public Transaction(UndoRedoProvider provider)
            {
                _provider = provider;
            }

            public List<IOperation> Operations { get; } = new List<IOperation>();

            public void Insert(IOperation operation) => Operations.Add(operation);

            public void Commit() => _provider.Close(this, true);

            public void Dispose() => _provider.Close(this, false);
        }
    }
}
