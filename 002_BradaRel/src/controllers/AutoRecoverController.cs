/*
 * Turns the add-in's auto-recover off for a set number of minutes and then back on, using a
 * background delay that can be cancelled. StartDeactiveInterval and CancelDeactive share one
 * CancellationTokenSource under syncLock, so a new start or a cancel first stops any pending
 * re-enable.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BradaRel.controllers
{
    public class AutoRecoverController
    {
        private KTAddInController controller;
        private int interval;
        private CancellationTokenSource source;
        protected readonly object syncLock = new object();

        public AutoRecoverController(KTAddInController addinController, int intervalInMinutes)
        {
            this.controller = addinController;
            // Converted to milliseconds for Task.Delay, e.g. 5 minutes becomes 300000.
            this.interval = intervalInMinutes * 60 * 1000 /*milliseconds*/;
        }

        public void StartDeactiveInterval()
        {
            lock (syncLock)
            {
                CancelCurrentTask();

                source = new CancellationTokenSource();
                CancellationToken token = source.Token;

                controller.ToggleAutoRecover(false);
                Task.Run(async () =>
                {
                    // On cancellation Delay throws, so the re-enable below is skipped.
                    await Task.Delay(interval, token);
                    controller.ToggleAutoRecover(true);
                });
            }
        }

        public void CancelDeactive()
        {
            lock (syncLock)
            {
                CancelCurrentTask();

                controller.ToggleAutoRecover(true);
            }
        }

        private void CancelCurrentTask()
        {
            if (source != null)
            {
                source.Cancel();
                source.Dispose();
                source = null;
            }
        }
    }
}
