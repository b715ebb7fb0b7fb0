using System;
using System.Windows.Forms;

namespace TelleTra
{
    public partial class FormEditTopic : Form
    {
        /// <summary>
        /// Define ApplyClick Event Handler
        /// </summary>
        /// <param name="newTopic">new topic</param>
        /// <param name="newPayload">new payload</param>
        public delegate void EventHandler_ApplyClick(string newTopic, string newPayload);
        /// <summary>
        /// Parent Form has to register this event handler
        /// </summary>
        public event EventHandler_ApplyClick ApplyClick;

        public FormEditTopic()
        {
            InitializeComponent();
        }

        public FormEditTopic(string topic, string payload)
        {
            InitializeComponent();
            txtTopic.Text = topic;
            txtPayload.Text = payload;
        }

        /// <summary>
        /// Raises ApplyClick before closing so the subscriber reads the edited text while the form
        /// is alive. With no subscriber, the edit is dropped.
        /// </summary>
        private void toolOK_Click(object sender, EventArgs e)
        {
            if (ApplyClick != null)
            {
                //Invoke Event
                ApplyClick(txtTopic.Text, txtPayload.Text);
            }
            this.Close();
        }

        /// <summary>
        /// Closes without raising ApplyClick, so the caller's topic and payload stay unchanged.
        /// </summary>
        private void toolCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
