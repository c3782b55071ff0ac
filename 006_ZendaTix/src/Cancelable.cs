namespace ZendaTix
{
    using System;

    /// <summary>
    /// Class Cancelable.
    /// </summary>
    public abstract class Cancelable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Cancelable" /> class.
        /// </summary>
        /// <param name="mainForm">The main form.</param>
        public Cancelable(MainForm mainForm)
        {
            this.Canceled = false;
            if (mainForm != null)
            {
                // The form's cancel event is the only thing that sets Canceled. With a null form
                // it stays false, and the subscription keeps this object reachable for as long as
                // the form lives.
                mainForm.CancelRequested += this.OnCanceled;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Cancelable" /> is canceled.
        /// </summary>
        /// <value><c>true</c> if canceled; otherwise, <c>false</c>.</value>
        protected bool Canceled { get; set; }

        /// <summary>
        /// Called when [canceled].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="EventArgs" /> instance containing the event data.</param>
        public void OnCanceled(object sender, EventArgs eventArgs)
        {
            this.Canceled = true;
        }
    }
}
