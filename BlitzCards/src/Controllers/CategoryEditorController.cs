/*
 * Runs the modal category dialog. Given no category it creates a new one of the style the user
 * picks. Given a category, it fills the fields from it and writes the edits straight back into
 * that same object on OK. ShowEditor blocks until the window closes and returns null unless OK was
 * pressed.
 */
using System;
using System.Windows;
using BlitzCards.Data;
using BlitzCards.Views;
using BlitzFramework.Presentation;

namespace BlitzCards.Controllers
{
    /// <summary>
    /// Shows the category editor for a new category or to edit one.
    /// </summary>
    public class CategoryEditorController : WindowControllerBase<CategoryEditor, DialogViewModel>
    {
        /// <summary>
        /// Null means a new category is being made.
        /// </summary>
        private CardCategory category;
        /// <summary>
        /// Set only in vm_Ok; null after Cancel.
        /// </summary>
        private CardCategory result;

        public CategoryEditorController(Window owner)
            : this(null, owner)
        {
        }

        public CategoryEditorController(CardCategory category, Window owner)
            : base(owner)
        {
            this.category = category;
            if (category != null)
            {
                View.titleTextBox.Text = category.Title;
                View.overviewTextBox.Text = category.Overview;
                // An existing category's style cannot be changed here, so the choice is hidden.
                View.styleChoice.Visibility = Visibility.Collapsed;
            }
        }

        public override CategoryEditor CreateView()
        {
            return new CategoryEditor();
        }

        public override DialogViewModel CreateViewModel()
        {
            DialogViewModel viewModel = new DialogViewModel();
            viewModel.Ok += new EventHandler(vm_Ok);
            viewModel.Cancel += new EventHandler(vm_Cancel);
            return viewModel;
        }

        /// <summary>
        /// Shows the editor; returns the new or edited category, or null on cancel.
        /// </summary>
        public CardCategory ShowEditor()
        {
            View.ShowDialog();
            return result;
        }

        void vm_Ok(object sender, EventArgs e)
        {
            // In edit mode the passed category itself is updated. For a new one, a checked
            // vocabulary button yields a CardCategory of vocabulary style; otherwise, including an
            // unset (null) check, a GeneralCategory is made.
            result = category ?? (View.vocabularyRadioButton.IsChecked == true ? new CardCategory { CardStyle = CardStyle.Vocabulary } : new GeneralCategory());
            result.Title = View.titleTextBox.Text;
            result.Overview = View.overviewTextBox.Text;
            View.Close();
        }

        void vm_Cancel(object sender, EventArgs e)
        {
            View.Close();
        }
    }
}
