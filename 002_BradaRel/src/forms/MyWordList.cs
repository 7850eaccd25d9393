/*
 * Shows the user's own word list in a grid and lets the user add words with a category and
 * optional alternatives, or delete them. Adds and deletes go straight to the add-in controller and
 * refresh the grid, but their effect on the open document waits: successful changes set
 * madeChanges and deleted items are queued in wordsToUnmark. When the form is hidden, by the Close
 * button or otherwise, updateDocument removes annotations for the queued words and rechecks the
 * document.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BradaRel.config;
using BradaRel.controllers;
using BradaRel.diagnostics;
using BradaRel.model;
using BradaRel.model.wordlist;
using BradaRel.Properties;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Drawing;

namespace BradaRel.forms
{
    public partial class MyWordList : Form
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(MyWordList));

        /// <summary>
        /// Set by any successful add or delete, and cleared only after a recheck has run.
        /// </summary>
        private bool madeChanges = false;
        private List<WordListItem> wordsToUnmark = new List<WordListItem>();
        /// <summary>
        /// Lets the visibility handler skip the update that btnClose_Click has already run before
        /// hiding.
        /// </summary>
        private bool pressedClosed = false;

        public MyWordList()
        {
            InitializeComponent();
            InitializeContent();
        }

        public async Task RefreshContentAsync()
        {
            WordList wordList = await KTAddInController.Instance.GetMyWordListAsync();
            // A null list leaves the grid showing its previous rows.
            if (wordList != null)
            {
                List<WordListItem> sortedList = wordList.Words;
            
                InvokeMethod(() =>
                {
                    myWordListGrid.DataSource = new BindingSource(sortedList, null);             
                });
            }
        }

        private void ShowAlternatives(bool show)
        {
            lblAlternatives.Visible = show;
            alternativesPanel.Visible = show;
        }
        
        private void InitializeContent()
        {
            // Binding an empty WordListItem list makes the grid generate its columns, so the first
            // three exist for the header texts below.
            myWordListGrid.DataSource = new BindingSource(new List<WordListItem>(), null);

            myWordListGrid.Columns[0].HeaderText = Resources.ColumnWord;
            myWordListGrid.Columns[1].HeaderText = Resources.ColumnAlternatives;
            myWordListGrid.Columns[2].HeaderText = Resources.ColumnCategory;

            // Add delete button column
            DataGridViewImageColumn delImg = new DataGridViewImageColumn();
            delImg.HeaderText = "";
            delImg.Image = Resources.delete_icon_small;
            delImg.FillWeight = 20F;
            myWordListGrid.Columns.Add(delImg);
            myWordListGrid.CellClick += myWordListGrid_CellClick;

            KTConfiguration config = KTConfigController.GetConfiguration();
            List<AnnotationTypeElement> displayableCategories = new List<AnnotationTypeElement>();
            foreach (AnnotationTypeElement ate in config.AnnotationTypeElements)
            {
                if (ate.AddableWordCategory)
                {
                    displayableCategories.Add(ate);
                }
            }
            // Only categories marked addable are offered, by display name and in DisplayOrder
            // order.
            displayableCategories = displayableCategories.OrderBy(a => a.DisplayOrder).ToList();
            displayableCategories.ForEach(a => comboAnnotationType.Items.Add(a.DisplayName));

            // Selecting the first entry raises SelectedIndexChanged, so the alternatives panel is
            // set up for that category.
            if (comboAnnotationType.Items.Count > 0)
                comboAnnotationType.SelectedIndex = 0;

            madeChanges = false;
        }

        private async void myWordListGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A click in the first column of a data row deletes that row's word; header clicks
            // have row index -1 and are ignored.
            if (e.ColumnIndex == 0 && e.RowIndex >= 0)
            {
                WordListItem item = (WordListItem) myWordListGrid.Rows[e.RowIndex].DataBoundItem;
                
                log.InfoFormat("EVENT: Clicked remove '{0}' from MyWordList", item.Word);
                
                bool success = await KTAddInController.Instance.DeleteWordFromMyWordListAsync(item.WordId);
                
                madeChanges = success || madeChanges;

                if (success)
                {
                    // Queued so that its annotations are removed from the document once the form
                    // is hidden.
                    wordsToUnmark.Add(item);
                }
                
                await RefreshContentAsync();
            }
        }

        private void comboAnnotationType_onChange(object sender, EventArgs e)
        {
            string selectedType = KTConfigController.GetConfiguration().GetAnnotationTypeFromDisplayName(comboAnnotationType.Text);
            if (!(string.IsNullOrEmpty(selectedType)))
            {
                // Types containing "SPELLING" in any letter case hide the alternatives; an unknown
                // display name leaves visibility as it was.
                ShowAlternatives(!(selectedType.ToUpper().Contains("SPELLING")));
            }
        }
        
        private async void btnClose_Click(object sender, EventArgs e)
        {
            // The placeholder becomes an empty string or "no ", giving "made changes" or "made no
            // changes".
            log.InfoFormat("EVENT: Clicked Close button in MyWordList form, user made {0} changes", madeChanges || wordsToUnmark.Count>0 ? string.Empty : "no ");
            
            pressedClosed = true;
          
            // pressedClosed is set first so the VisibleChanged raised by Hide does not run the
            // update a second time.
            await updateDocument();
            
            this.Hide();
        }

        private async void MyWordList_VisibilityChanged(object sender, EventArgs e)
        {
            if (!this.Visible)
            {
                if (!pressedClosed)
                {
                    log.InfoFormat("EVENT: MyWordList form closing, user made {0} changes", madeChanges || wordsToUnmark.Count>0 ? string.Empty : "no ");
                    
                    await updateDocument();
                }
                pressedClosed = false;
            }
        }

        private async Task updateDocument()
        {
            IDocument document = KTAddInController.Instance.GetCurrentDocument();
            // Without a current evaluated document nothing happens and the queue and flag are
            // kept, so the changes apply at a later hide.
            if (document != null && document.HasEvaluation)
            {
                if (madeChanges || wordsToUnmark.Count>0)
                {
                    // Example: deleting one word queues it and sets madeChanges, so here its
                    // annotations of its type are removed and the document is then rechecked.
                    wordsToUnmark.ForEach(item => KTAddInController.Instance.RemoveAnnotationsWithReasonOfTypeOnCurrentDocument(item.Word, item.AnnotationType));
                    wordsToUnmark.Clear();

                    if (madeChanges)
                    {
                        await KTAddInController.Instance.ReCheckCurrentDocumentAsync();
                        madeChanges = false;
                    }
                }
              
            }
        }

        private async void btnAddWord_Click(object sender, EventArgs e)
        {
            // Empty or whitespace input is ignored; the word is sent trimmed, while the log shows
            // it as typed.
            if (!(String.IsNullOrWhiteSpace(txtboxNewWord.Text)))
            {
                log.InfoFormat("EVENT: Add word clicked, adding '{0}'", txtboxNewWord.Text);
                
                string annotationType = KTConfigController.GetConfiguration().GetAnnotationTypeFromDisplayName(comboAnnotationType.Text);
                string word = txtboxNewWord.Text.Trim();
                SortedSet<string> alternatives = alternativesPanel.Alternatives;

                bool success = await KTAddInController.Instance.AddWordAddedToMyWordListAsync(word, annotationType, alternatives, "");

                madeChanges = success || madeChanges;

                txtboxNewWord.Text = "";
                alternativesPanel.Clear();

                await RefreshContentAsync();
            }
        }

        private void InvokeMethod(Action invokeThis) 
        {
            // BeginInvoke only posts the action, so off the UI thread this returns before the
            // action has run.
            if (InvokeRequired)
               BeginInvoke(new Action(() => invokeThis()));            
            else
               invokeThis();
        }
    }
}
