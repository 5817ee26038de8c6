/*
 * Records executed changes on undo and redo stacks, where each entry holds a memento whose Execute
 * applies a change and returns the memento that reverses it. Undo and Redo pop an entry, run its
 * memento and push the entry with that returned memento onto the other stack. Changes made between
 * BeginBatch and disposing its scope are committed as one entry when the outermost scope closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.CAD.Models;

namespace Zenretia.CAD.Histories
{
	public class CHistory
	{
		public event Action Changed;
		public event Action<HistoryEntry, HistoryEntryChange> EntryChanged;
		public Func<HistoryEntry, IReadOnlyList<InvariantViolation>> CommitValidator { get; set; }
		public event Action<HistoryEntry, IReadOnlyList<InvariantViolation>> EntryRejected;
		public int UndoCount => _undoStack.Count;
		public int RedoCount => _redoStack.Count;
		public bool CanUndo => _undoStack.Count > 0;
		public bool CanRedo => _redoStack.Count > 0;
		public IReadOnlyCollection<HistoryEntry> UndoEntries => _undoStack;
		public IReadOnlyCollection<HistoryEntry> RedoEntries => _redoStack;

		public void Execute(IOperation operation, string label = null, string context = null, IReadOnlyList<CObject> targets = null)
		{
			Execute(operation.Execute, label, context, targets);
		}
		/// <summary>
		/// The operation has already run before anything else happens; the redo stack is cleared
		/// even inside a batch, and EntryChanged waits for the batch commit.
		/// </summary>
		public void Execute(Func<IMemento> operation, string label = null, string context = null, IReadOnlyList<CObject> targets = null)
		{
			IMemento memento = operation();
			_redoStack.Clear();
			if (_batchMementos != null)
			{
				_batchMementos.Add(memento);
				NoteTargets(targets);
				Changed?.Invoke();
				return;
			}
			Commit(new HistoryEntry(memento, label, context, targets));
		}

		private void Commit(HistoryEntry entry)
		{
			if (CommitValidator != null && !EnforceCommitInvariants(ref entry))
			{
				return;
			}
			_undoStack.Push(entry);
			Changed?.Invoke();
			EntryChanged?.Invoke(entry, HistoryEntryChange.Executed);
		}
		private bool EnforceCommitInvariants(ref HistoryEntry entry)
		{
			// The validator first sees the state after the operation, and only error severity
			// counts.
			List<InvariantViolation> matchedBefore = CommitValidator(entry).Where(v => v.Severity == InvariantSeverity.Error).ToList();
			if (matchedBefore.Count == 0)
				return true;
			// Running the memento restores the prior state so pre-existing errors can be listed;
			// revert re-applies the operation.
			IMemento revert = entry.Memento.Execute();
			HashSet<(int, int, InvariantRule)> errorsBefore = new HashSet<(int, int, InvariantRule)>(
				CommitValidator(entry).Where(v => v.Severity == InvariantSeverity.Error).Select(KeyOf));
			List<InvariantViolation> introduced = matchedBefore.Where(v => !errorsBefore.Contains(KeyOf(v))).ToList();
			// Example: errors {A, B} after and {A} before leave B new, so the commit is rejected
			// and the operation stays undone; with nothing new, revert re-applies it and the entry
			// stores revert's inverse.
			if (introduced.Count == 0)
			{
				entry = entry.WithMemento(revert.Execute());
				return true;
			}
			EntryRejected?.Invoke(entry, introduced);
			return false;
		}
		/// <summary>
		/// A piece and every entity in it share a key: entity 7 in piece 3 under rule R and piece 3
		/// itself both give (0, 3, R).
		/// </summary>
		private static (int, int, InvariantRule) KeyOf(InvariantViolation v)
		{
			switch (v.Object)
			{
				case CPiece piece: return (0, piece.Id, v.Rule);
				case CEntity e when e.Piece is CPiece p: return (0, p.Id, v.Rule);
				case CEntity e: return (1, e.Id, v.Rule);
				default: return (1, v.Object.Id, v.Rule);
			}
		}

		public void Undo()
		{
			EnsureNotBatching();
			// Stack.Pop throws InvalidOperationException when empty, so check CanUndo first.
			HistoryEntry entry = _undoStack.Pop();
			IMemento opposite = entry.Memento.Execute();
			// Storing the opposite memento lets Redo run it to re-apply the change.
			HistoryEntry revertedEntry = entry.WithMemento(opposite);
			_redoStack.Push(revertedEntry);
			Changed?.Invoke();
			EntryChanged?.Invoke(revertedEntry, HistoryEntryChange.Undone);
		}
		public void Redo()
		{
			EnsureNotBatching();
			HistoryEntry entry = _redoStack.Pop();
			IMemento opposite = entry.Memento.Execute();
			HistoryEntry revertedEntry = entry.WithMemento(opposite);
			_undoStack.Push(revertedEntry);
			Changed?.Invoke();
			EntryChanged?.Invoke(revertedEntry, HistoryEntryChange.Redone);
		}

		public void Clear()
		{
			EnsureNotBatching();
			_undoStack.Clear();
			_redoStack.Clear();
			Changed?.Invoke();
		}

		public IDisposable BeginBatch(string label = null, string context = null, IReadOnlyList<CObject> targets = null)
		{
			// Only the outermost call sets label and context; nested calls only add targets.
			if (_batchDepth == 0)
			{
				_batchMementos = new List<IMemento>();
				_batchLabel = label;
				_batchMentoTargets = null;
				_batchContext = context;
			}
			++_batchDepth;
			NoteTargets(targets);
			return new BatchScope(this);
		}

		private void NoteTargets(IReadOnlyList<CObject> targets)
		{
			// Targets accumulate without duplicates, in first-seen order.
			if (targets is null || targets.Count == 0) return;
			if (_batchMentoTargets is null) _batchMentoTargets = new List<CObject>();
			foreach (CObject target in targets)
			{
				if (!_batchMentoTargets.Contains(target))
					_batchMentoTargets.Add(target);
			}
		}

		internal sealed class BatchScope : IDisposable
		{
			public BatchScope(CHistory history) => _history = history;

			public void Dispose()
			{
				// Nulling the reference makes a repeated Dispose a no-op.
				_history?.EndBatch();
				_history = null;
			}

			private CHistory _history;
		}

		private void EndBatch()
		{
			--_batchDepth;
			if (_batchDepth > 0) return;

			List<IMemento> mementos = _batchMementos;
			List<CObject> targets = _batchMentoTargets;
			string label = _batchLabel;
			string context = _batchContext;
			// Clearing state before Commit means an Execute from an event handler commits alone,
			// not into the closed batch.
			_batchMementos = null;
			_batchMentoTargets = null;
			_batchLabel = null;
			_batchContext = null;

			if (mementos is null || mementos.Count == 0) return;
			// A single memento is committed unwrapped; an empty batch commits nothing.
			IMemento entryMemento = mementos.Count == 1 ? mementos[0] : new CompositeMemento(mementos);
			Commit(new HistoryEntry(entryMemento, label, context, targets));
		}

		private void EnsureNotBatching()
		{
			if (_batchDepth > 0)
				throw new InvalidOperationException("Undo/Redo/Clear cannot be called while a batch is active");
		}

		private readonly Stack<HistoryEntry> _undoStack = new Stack<HistoryEntry>();
		private readonly Stack<HistoryEntry> _redoStack = new Stack<HistoryEntry>();
		private List<IMemento> _batchMementos;
		private List<CObject> _batchMentoTargets;
		private string _batchLabel;
		private string _batchContext;
		private int _batchDepth;
	}
}
