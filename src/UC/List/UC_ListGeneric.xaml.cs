/*
 * Shows a collection of checkbox items one page at a time and builds the buttons that move between
 * pages. Items added to CollectionSource reach the ListBox through a CollectionViewSource whose
 * filter accepts only items whose position in CollectionSource falls within the current page. Page
 * size comes from the ListBox height at 55 units per row. It is recomputed when the control loads,
 * when the collection changes and, if IsOnLoad is set, when the ListBox resizes. Page buttons,
 * Previous and Next all change CurrentPage, whose setter restyles the buttons and refreshes the
 * view.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using Product_Configuration_Tool.UC.Buttons;
using Product_Configuration_Tool.UC.ItemsList.ItemsListCheckBox;

namespace Product_Configuration_Tool.UC.List
{
	/// <summary>
	/// Logique d'interaction pour UC_ListGeneric.xaml
	/// </summary>
	public partial class UC_ListGeneric : UserControl
	{
		/// <summary>
		/// Wraps CollectionSource; its View is what RowsContainer shows, filtered by
		/// CollectionFilter.
		/// </summary>
		private readonly CollectionViewSource _viewListGeneric;

		/// <summary>
		/// Only when the owner sets this to true does a RowsContainer resize rebuild the
		/// pagination.
		/// </summary>
		public bool IsOnLoad { get; set; }

		public ObservableCollection<UC_ItemsListCheckBox> CollectionSource { get; set; }

		/// <summary>
		/// Kept as decimal so the division in GeneratePagination keeps its fraction for
		/// Math.Ceiling to round up.
		/// </summary>
		private decimal _totalPages;
		private decimal _itemsPerPage;

		/// <summary>
		/// Holds only the numbered page buttons, in page order; Previous and Next are kept apart so
		/// selection styling skips them.
		/// </summary>
		private readonly ObservableCollection<UC_BtnPagination> _pagesButton = new ObservableCollection<UC_BtnPagination>();
		private UC_BtnPagination _paginationPrevious;
		private UC_BtnPagination _paginationNext;

		private int _currentPageIndex = 0;
		public int CurrentPage
		{
			get => _currentPageIndex;
			set
			{
				// A value at or past the page count, such as Next from the last page, wraps back
				// to the first page. GetPagesNumber is used so the count matches the current
				// height.
				_currentPageIndex = value >= GetPagesNumber() ? 0 : value;
				SetButtonsPreviousAndNext();
				SetSelectedStyleOnButton(CurrentPage);
				_viewListGeneric.View.Refresh();
			}
		}


		public UC_ListGeneric()
		{
			this.InitializeComponent();
			_viewListGeneric = new CollectionViewSource();

			//Instanciate the source of the collection
			CollectionSource = new ObservableCollection<UC_ItemsListCheckBox>();

			//Listen to change of the collection to generate or not the pagination
			CollectionSource.CollectionChanged += CollectionSourceCollectionChanged;

			//Set in the ViewSource the collection
			_viewListGeneric.Source = CollectionSource;

			Loaded += UC_ListGeneric_Loaded;
		}

		/// <summary>
		/// The filter is attached here, once the control is loaded, before the view is bound to the
		/// ListBox and the first pagination is built.
		/// </summary>
		private void UC_ListGeneric_Loaded(object sender, RoutedEventArgs e)
		{
			//Add the filter event
			_viewListGeneric.Filter += CollectionFilter;

			//Clean the ListBox
			RowsContainer.ItemsSource = null;
			// ItemsSource is cleared first because WPF does not allow Items to be changed while an
			// ItemsSource is in use.
			RowsContainer.Items.Clear();
			RowsContainer.ItemsSource = _viewListGeneric.View;

			GeneratePagination();
		}

		private void CollectionFilter(object sender, FilterEventArgs e)
		{
			// Position is taken from CollectionSource, not from the view. Example: with 5 items
			// per page, page index 1 accepts positions 5 to 9.
			var index = CollectionSource.IndexOf((UC_ItemsListCheckBox)e.Item);

			//Determine which element of the collection to display for each page
			if (index >= _itemsPerPage * _currentPageIndex && index < _itemsPerPage * (_currentPageIndex + 1))
			{
				e.Accepted = true;
			}
			else
			{
				e.Accepted = false;
			}
		}

		private void CollectionSourceCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			GeneratePagination();
		}

		private void GeneratePagination()
		{
			// Example: a height of 300 gives 300 / 55 = 5.45, floored to 5 rows; 12 items then
			// give 12 / 5 = 2.4, rounded up to 3 pages.
			_itemsPerPage = (int)Math.Floor((decimal)RowsContainer.Height / 55);

			// A height under 55 gives zero rows, and the pagination is left as it was.
			if (_itemsPerPage != 0)
			{
				var totalPagesTmp = CollectionSource.Count / _itemsPerPage;
				_totalPages = Math.Ceiling(totalPagesTmp);
				if (_totalPages > 1)
				{
					Pagination();
				}
				else
				{
					// With one page or none, the first page is shown and no page buttons remain.
					CurrentPage = 0;
					ST_Pagination.Children.Clear();
				}
			}
		}

		private void Pagination()
		{
			try
			{
				ST_Pagination.Children.Clear();

				//init pagination button
				CreatePreviousButtonPagination();

				_pagesButton.Clear();
				// Page buttons are added between Previous and Next, so the panel reads left to
				// right.
				for (var i = 0; i < _totalPages; i++)
				{
					CreateEachButtonPagination(i);
				}

				CreateNextButtonPagination();

				//case your on diffrent page and view refresh
				if (_currentPageIndex >= _totalPages)
				{
					// When removals lower the page count, the index moves to the new last page
					// instead of pointing past it.
					_currentPageIndex = (int)_totalPages - 1;
				}
				if (_currentPageIndex != 0)
				{
					SetSelectedStyleOnButton(_currentPageIndex);
					SetButtonsPreviousAndNext();
					_viewListGeneric.View.Refresh();
				}
				else
				{
					// Page zero goes through the setter, which does the same restyling and
					// refresh.
					CurrentPage = 0;
				}
			}
			catch (Exception ex)
			{
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
			}
		}

		private void CreateEachButtonPagination(int indexPage)
		{
			// The shown label is one-based, while Tag holds the zero-based index that OnPageClick
			// and SetSelectedStyleOnButton read back.
			var newPageButton = new UC_BtnPagination
			{
				BT_Page = { Content = indexPage + 1 },
				Tag = indexPage
			};

			newPageButton.Command += OnPageClick;
			ST_Pagination.Children.Add(newPageButton);
			_pagesButton.Add(newPageButton);
			// The old buttons were discarded, so the current page is marked selected while it is
			// built.
			if (_currentPageIndex == indexPage)
			{
				newPageButton.IsSelected = true;
			}
		}

		private void CreateNextButtonPagination()
		{
			_paginationNext = new UC_BtnPagination();
			var im = new Images();
			_paginationNext.IM_Page.Source = (im.ReturnBuildingImages("Btn/nextPage.png", _paginationNext.IM_Page.Source));

			_paginationNext.Command += OnNextClick;
			ST_Pagination.Children.Add(_paginationNext);
		}

		private void CreatePreviousButtonPagination()
		{
			_paginationPrevious = new UC_BtnPagination();
			var im = new Images();
			_paginationPrevious.IM_Page.Source = (im.ReturnBuildingImages("Btn/previousPage.png", _paginationPrevious.IM_Page.Source));
			_paginationPrevious.Command += OnPreviousClick;
			ST_Pagination.Children.Add(_paginationPrevious);
		}

		private void OnPageClick(object sender, RoutedEventArgs e)
		{
			try
			{
				var paginationButton = (UC_BtnPagination)sender;
				CurrentPage = (int)paginationButton.Tag;
			}
			catch (Exception ex)
			{
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
			}
		}

		private void OnPreviousClick(object sender, RoutedEventArgs e)
		{
			try
			{
				CurrentPage--;
			}
			catch (Exception ex)
			{
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
			}
		}

		private void OnNextClick(object sender, RoutedEventArgs e)
		{
			try
			{
				CurrentPage++;
			}
			catch (Exception ex)
			{
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
			}
		}

		private void SetSelectedStyleOnButton(int index)
		{
			// Buttons are matched by Tag, so an index with no matching button leaves the styling
			// unchanged.
			var result = _pagesButton.Where(b => (int)b.Tag == index);
			if (result.Any())
			{
				var button = result.First();
				button.IsSelected = true;
				SetSelectedToFalseForAnotherPageButtons(button);
			}
		}

		private void SetSelectedToFalseForAnotherPageButtons(UC_BtnPagination pageButton)
		{
			foreach (var btnPage in _pagesButton)
			{
				if (btnPage != pageButton)
				{
					btnPage.IsSelected = false;
				}
			}
		}

		private void SetButtonsPreviousAndNext()
		{
			// Previous is hidden on the first page and Next on the last. The null checks cover
			// calls made before any buttons exist, such as CurrentPage = 0 with a single page.
			if (_currentPageIndex <= 0 && _paginationPrevious != null)
			{
				_paginationPrevious.Visibility = Visibility.Collapsed;
			}
			if (_currentPageIndex < _totalPages - 1 && _paginationNext != null)
			{
				_paginationNext.Visibility = Visibility.Visible;
			}
			if (_currentPageIndex >= _totalPages - 1 && _paginationNext != null)
			{
				_paginationNext.Visibility = Visibility.Collapsed;
			}
			if (_currentPageIndex > 0 && _paginationPrevious != null)
			{
				_paginationPrevious.Visibility = Visibility.Visible;
			}
		}

		private void RowsContainer_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			try
			{
				if (IsOnLoad)
				{
					GeneratePagination();
				}
			}
			catch (Exception ex)
			{
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
			}
		}

		/// <summary>
		/// Uses the same calculation as GeneratePagination and also refreshes _itemsPerPage, but
		/// returns the count without touching _totalPages or the buttons; returns 0 when no row
		/// fits.
		/// </summary>
		private decimal GetPagesNumber()
		{
			_itemsPerPage = (int)Math.Floor((decimal)RowsContainer.Height / 55);

			if (_itemsPerPage != 0)
			{
				var totalPagesTmp = CollectionSource.Count / _itemsPerPage;
				var totalPages = Math.Ceiling(totalPagesTmp);

				return totalPages;
			}

			return 0;
		}
	}
}
