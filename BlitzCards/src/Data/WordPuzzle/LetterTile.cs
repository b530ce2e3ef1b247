/*
 * A single tile of a WordPuzzleBoard, holding its letter plus selection, lock, blank and direction
 * state for data binding. Every setter raises a change notification for its property, even when
 * the new value equals the old one.
 */
using BlitzFramework.Presentation;

namespace BlitzCards.Data.WordPuzzle
{
  public class LetterTile : NotifyPropertyChanged
  {

    public WordPuzzleBoard Board
    {
      get; set;
    }

    /// <summary>
    /// Leaves Board null; the other constructor links the tile back to its board.
    /// </summary>
    public LetterTile()
    {

    }

    public LetterTile(WordPuzzleBoard board)
    {
      Board = board;
    }

    private string _letter;
    public string Letter
    {
      get { return _letter; }
      set
      {
        _letter = value;
        OnPropertyChanged("Letter");        
      }
    }

    private bool _isSelected;
    public bool IsSelected
    {
      get { return _isSelected; }
      set
      {
        _isSelected = value;
        OnPropertyChanged("IsSelected");        
      }
    }

    private bool _isLocked;
    public bool IsLocked
    {
      get { return _isLocked; }
      set
      {
        _isLocked = value;        
        OnPropertyChanged("IsLocked");
      }
    }

    private Direction _direction;
    public Direction Direction
    {
      get { return _direction; }
      set
      {
        _direction = value;
        OnPropertyChanged("Direction");        
      }
    }

    private bool _isBlank;
    public bool IsBlank
    {
      get { return _isBlank; }
      set
      {
        _isBlank = value;
        OnPropertyChanged("IsBlank");        
      }
    }

    
  }
}
