namespace ZendaTix
{
    using System.Drawing;

    /// <summary>
    /// Class ListBoxItem.
    /// </summary>
    public class ListBoxItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListBoxItem" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="color">The color.</param>
        /// <param name="bolt">if set to <c>true</c> [bolt].</param>
        public ListBoxItem(string message, Color color, bool bolt)
        {
            // All three values are set only here. The setters are private and nothing else in the
            // class changes them.
            this.ItemColor = color;
            this.Message = message;
            this.Bolt = bolt;
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="ListBoxItem" /> is bolt.
        /// </summary>
        /// <value><c>true</c> if bolt; otherwise, <c>false</c>.</value>
        public bool Bolt { get; private set; }

        /// <summary>
        /// Gets the item color.
        /// </summary>
        /// <value>The item color.</value>
        public Color ItemColor { get; private set; }

        /// <summary>
        /// Gets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message { get; private set; }
    }
}
