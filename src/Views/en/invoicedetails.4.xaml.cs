using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DrasaVel.Views.en
{    
    public partial class invoicedetails : ContentPage
    {
		private sealed partial class az
		{
			/// <summary>
			/// Builds one invoice line: a three-row grid whose labels bind against the line's
			/// binding context, so each created grid shows whichever line the list assigns to it.
			/// </summary>
			internal object LoadDataTemplate()
			{
				Grid grid = new Grid();
				// Each template instance gets its own name scope, so registering "Item" here never
				// collides between rows.
				NameScope nameScope = new NameScope();
				NameScope.SetNameScope(grid, nameScope);
				((INameScope)nameScope).RegisterName("Item", grid);
				// Keeps a StyleId that was already set and only defaults it to the registered
				// name.
				if (grid.StyleId == null)
				{
					grid.StyleId = "Item";
				}
				grid.RowSpacing = 2.0;
				grid.HorizontalOptions = LayoutOptions.FillAndExpand;
				grid.VerticalOptions = LayoutOptions.FillAndExpand;

				RowDefinition row = new RowDefinition { Height = new GridLength(30) };
				grid.RowDefinitions.Add(row);
				RowDefinition rowDefinition = new RowDefinition { Height = new GridLength(20) };
				grid.RowDefinitions.Add(rowDefinition);
				// Auto height lets the charge row grow with the named Small font size, unlike the
				// fixed 30 and 20 rows above.
				RowDefinition rowDefinition2 = new RowDefinition { Height = GridLength.Auto };
				grid.RowDefinitions.Add(rowDefinition2);

				Label label = new Label();
				Grid.SetRow(label, 0);
				label.SetBinding(Label.TextProperty, "itemmodel.product_name_en");
				label.HorizontalOptions = LayoutOptions.StartAndExpand;
				label.VerticalOptions = LayoutOptions.Center;
				label.FontSize = 16;
				// Dynamic resources follow later changes to the shared look; the explicit FontSize
				// still wins over the style's.
				label.SetDynamicResource(VisualElement.StyleProperty, "RegularText");
				label.SetDynamicResource(Label.TextColorProperty, "HeaderColor");
				grid.Children.Add(label);

				Label label2 = new Label();
				Grid.SetRow(label2, 1);
				label2.HorizontalOptions = LayoutOptions.StartAndExpand;
				label2.VerticalOptions = LayoutOptions.Center;
				label2.SetDynamicResource(VisualElement.StyleProperty, "BoldLabel");
				label2.SetDynamicResource(Label.TextColorProperty, "HeaderColor");
				label2.FontSize = 12;
				FormattedString formattedString = new FormattedString();
				// The span carries no trailing space, so the bound code follows the caption
				// directly.
				Span span = new Span { Text = "Service code:" };
				formattedString.Spans.Add(span);
				Span span2 = new Span();
				span2.SetBinding(Span.TextProperty, "sku_code");
				formattedString.Spans.Add(span2);
				label2.FormattedText = formattedString;
				grid.Children.Add(label2);

				Label label3 = new Label();
				Grid.SetRow(label3, 2);
				label3.HorizontalOptions = LayoutOptions.StartAndExpand;
				label3.VerticalOptions = LayoutOptions.Center;
				label3.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
				label3.SetDynamicResource(VisualElement.StyleProperty, "BoldLabel");
				label3.SetDynamicResource(Label.TextColorProperty, "HeaderColor");
				FormattedString formattedString2 = new FormattedString();
				Span span3 = new Span { Text = "Service charge:" };
				formattedString2.Spans.Add(span3);
				Span span4 = new Span();
				span4.SetBinding(Span.TextProperty, "item_unit_price");
				formattedString2.Spans.Add(span4);
				label3.FormattedText = formattedString2;
				grid.Children.Add(label3);

				return grid;
			}
		}
    }
}
