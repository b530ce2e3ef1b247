using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using BlitzFramework.Presentation;
using BlitzCards.ViewModels;
using BlitzFramework.Helpers;
using Microsoft.Win32;
using BlitzCards.Data;

namespace BlitzCards.Views
{
  public class CardEditor : WindowViewBase
  {
    #region Private Variables

    protected bool Reversed;
    protected Storyboard Flip;
    protected Storyboard FlipReverse;
    protected Storyboard Image;
    protected Storyboard ImageReverse;    
    
    #endregion

    #region Events

    public event EventHandler TitleManuallyChanged;

    protected void OnTitleManuallyChanged()
    {
      if (TitleManuallyChanged != null)
        TitleManuallyChanged(this, EventArgs.Empty);
    }  

    #endregion

    #region Constructors

    public CardEditor() { }
    #endregion

    #region CardEditor Events/Methods

    protected void CardEditor_GotFocus(object sender, RoutedEventArgs e)
    {
      ((CardEditorViewModel)DataContext).IsImageClipboard = Clipboard.ContainsImage();
    }

    /// <summary>
    /// A title text changed while its box has the keyboard focus was typed by the user.
    /// </summary>
    protected void title_TextChanged(object sender, TextChangedEventArgs e)
    {
      if (((TextBox)sender).IsKeyboardFocused)
        OnTitleManuallyChanged();
    }

    /// <summary>
    /// Called when the reversal animation is completed
    /// </summary>
    public void sbReverse_Completed(object sender, EventArgs e)
    {
      Reversed = false;
    }

    /// <summary>
    /// Called when the flip animation is completed
    /// </summary>
    public void sbFlip_Completed(object sender, EventArgs e)
    {
      Reversed = true;
    }

    /// <summary>
    /// Called when the user presses the flip button
    /// </summary>
    protected void Button_Click(object sender, RoutedEventArgs e)
    {

      if (!Reversed)
      {
        Flip.Begin();
        if (!Preferences.IsFX)
          Flip.SkipToFill();

        Image.Begin(this);
      }
      else
      {
        FlipReverse.Begin();
        if (!Preferences.IsFX)
          FlipReverse.SkipToFill();
        ImageReverse.Begin(this);
      }
    }

    #endregion

    
  }
}
