/*
 * Runs named asynchronous steps one after another. Each queued step gets a completion callback,
 * and the next step starts only when that callback reports success. When the queue is empty, the
 * ready callback gets true. The first step that reports false stops the run and the ready callback
 * gets false, leaving later steps in the queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Abstract.SequentialLoad
{
    public class SequentialLoader
    {
        private SeqAction m_currItem;
        private Queue<SeqAction> m_loadQueue;
        private List<SeqAction> m_loadedItems;
        private bool m_isRunning= false;
        private Action<bool> m_queueReadyEvent;
        private bool m_showLogs = false;

        public SequentialLoader(Action<bool> onQueueReady, bool showLogs = false)
        {
            m_currItem = null;
            
            m_loadQueue = new Queue<SeqAction>();
            m_loadedItems = new List<SeqAction>();

            m_queueReadyEvent += onQueueReady;
            m_showLogs = showLogs;
        }
        
        /// <summary>
        /// Steps run in the order they are added. If a step never invokes its callback, no later
        /// step runs and the ready callback never fires.
        /// </summary>
        public void AddStep(string taskName, Action<Action<bool>> actionToPerform)
        {
            m_loadQueue.Enqueue(new SeqAction(taskName, actionToPerform));
        }

        public void StartLoad()
        {
            if (!m_isRunning)
            {
                RunNextInQueue();
            }
        }

        private void RunNextInQueue()
        {
            if (m_loadQueue.Count >= 1)
            {
                SeqAction tempItemToLoad = m_loadQueue.Dequeue();
                if (m_showLogs)
                {
                    Debug.Log("Running step: " + tempItemToLoad.Name);
                }

                try
                {
                    // If a step calls its callback synchronously, the next step starts inside this
                    // call, so a long chain of synchronous steps nests on the stack.
                    tempItemToLoad.ActionToPerform.Invoke((noError) =>
                    {
                        OnItemEndLoad(noError, tempItemToLoad);
                    });
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    // A step that throws before completing is logged and then treated as
                    // successful, so loading moves on to the next step.
                    OnItemEndLoad(true, tempItemToLoad);
                }
            }
            else
            {
                if (m_showLogs)
                {
                    Debug.Log("Queue ready");
                }
                
                m_queueReadyEvent?.Invoke(true);
            }
        }

        public void OnItemEndLoad(bool noError, SeqAction item)
        {
            if (!noError)
            {
                m_queueReadyEvent.Invoke(false);
                return;
            }
            RunNextInQueue();
        }
    }
}
