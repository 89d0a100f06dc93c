/*
 * Builds a derived graph from an ordered list of rows, each holding an operator and either a graph
 * reference or a numeric constant. The user adds rows through the graph and value picker dialogs,
 * and AddListItem inserts them into the list view. When OK is pressed, okButton_Click folds the
 * rows top to bottom into derivedGraphData, using DeriveGraphDataCombine for graph rows and
 * DeriveGraphDataApplyConstant for constant rows. The caller reads derivedGraphData after the
 * dialog returns OK, and must allow for null, which means nothing was derived.
 */
using System;
using System.Windows.Forms;
using DeriveGraphDataMode = cyviRel.GraphViewTabPage.DeriveGraphDataMode;
using norvetor;
using System.Collections.Generic;
using System.Linq;
using cyviRel;

namespace cyviRel
{
	public partial class FormDeriveGraph : Form
	{
		/// <summary>
		/// Passed on to the graph picker dialog, and used in okButton_Click to look up graph data
		/// by its two indices.
		/// </summary>
		private Form1 parentForm;
		/// <summary>
		/// Result read by the caller. It is reset to null here and again at the start of
		/// okButton_Click, and it stays null until a graph row combines successfully.
		/// </summary>
		public NorveTorData derivedGraphData;

		public FormDeriveGraph(ref Form1 parent)
		{
			InitializeComponent();
			
			// Set the dialog to show in the middle of the parent window and disable taskbar visibility for the form
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			
			parentForm = parent;
			derivedGraphData = null;
			
			// Derive Graph dialog text
			Text = WordFiles.Words.GetText(603);
			deriveGraphHeader.GroupTextBoxTitle = WordFiles.Words.GetText(603);
			deriveGraphHeader.GroupTextDescriptionBoxTitle = WordFiles.Words.GetText(605);
			labelDerivedGraphName.Text = WordFiles.Words.GetTextPrompt(606);
			textBoxDerivedGraphName.Text = WordFiles.Words.GetText(604);
			grouperDeriveGraphItems.GroupTextBoxTitle = WordFiles.Words.GetText(607);
			buttonGraph.Text = WordFiles.Words.GetTextButton(608);
			buttonValue.Text = WordFiles.Words.GetTextButton(609);
			buttonDelete.Text = WordFiles.Words.GetTextButton(147);
			okButton.Text = WordFiles.Words.GetText(90);
			cancelButton.Text = WordFiles.Words.GetText(91);
			
			// List view settings
			listViewDeriveList.View = View.Details;
			listViewDeriveList.GridLines = true;
			listViewDeriveList.FullRowSelect = true;
			// The designer sets View.List; the switch to Details above lets these two columns
			// show. The first column holds the operator symbol and the second holds the graph
			// reference or value text. A width of -2 sizes the second column to its header.
			listViewDeriveList.Columns.Add(WordFiles.Words.GetText(610), 80, HorizontalAlignment.Left);
			listViewDeriveList.Columns.Add(WordFiles.Words.GetText(611), -2, HorizontalAlignment.Left);
		}
		
		/// <summary>
		/// Adds a graph row. An empty selection string from the picker is taken as no choice, and
		/// no row is added.
		/// </summary>
		private void buttonGraph_Click(object sender, EventArgs e)
		{
			// Show the derive form
			FormDeriveGraphItem FDGI = new FormDeriveGraphItem(ref parentForm);
			if (FDGI.ShowDialog() == DialogResult.OK)
			{
				string value = FDGI.GetSelectedItem();
				DeriveGraphDataMode operation = FDGI.GetSelectedOperation();
				
				// Check for a valid selection
				if (value.Length > 0)
				{
					AddListItem(value, operation);
				}
			}
		}
		
		private void buttonValue_Click(object sender, EventArgs e)
		{
			// Show the derive form
			FormDeriveValueItem FDVI = new FormDeriveValueItem();
			if (FDVI.ShowDialog() == DialogResult.OK)
			{
				double value = FDVI.GetSelectedValue();
				DeriveGraphDataMode operation = FDVI.GetSelectedOperation();
				
				AddListItem(value.ToString(), operation);
			}
		}
		
		/// <summary>
		/// Writes the operator as a one-character symbol in column 0, which okButton_Click maps
		/// back to a mode. Any mode other than divide, multiply or subtract, including add, becomes
		/// "+". The text goes into sub-item 1, which okButton_Click reads as the operand.
		/// </summary>
		private void AddListItem(string text, DeriveGraphDataMode selectedOperator)
		{
			ListViewItem LVI;
			
			// Determine the mode
			string item;
			switch(selectedOperator)
			{
				case DeriveGraphDataMode.DeriveDivide:
					item = "/";
					break;
				case DeriveGraphDataMode.DeriveMultiply:
					item = "*";
					break;
				case DeriveGraphDataMode.DeriveSubtract:
					item = "-";
					break;
				default:
					item = "+";
					break;
			}
				
			// Insert into the list
			ListView.SelectedIndexCollection indices = listViewDeriveList.SelectedIndices;
			// The new row goes right after the first selected row. For example, with row 2
			// selected it is inserted at index 3; with nothing selected it is appended. Existing
			// selections are cleared so that only the new row ends up selected.
			int index = -1;
			if (indices.Count > 0)
			{
				index = (indices[0]) + 1;
			
				// Deselect all current items
				for (int i = 0; i < indices.Count; i++)
					listViewDeriveList.Items[indices[i]].Selected = false;
				
				LVI = listViewDeriveList.Items.Insert(index, item);
			}
			else
				LVI = listViewDeriveList.Items.Add(item);
			
			// Select the item
			LVI.Selected = true;
			// Added after the row is created so that the operand lands in column 1, the position
			// okButton_Click reads.
			LVI.SubItems.Add(text);
			LVI.EnsureVisible();
			listViewDeriveList.Focus();
		}
		
		/// <summary>
		/// Removes only the first selected row; any other selected rows stay in the list.
		/// </summary>
		private void buttonDelete_Click(object sender, EventArgs e)
		{
			// Delete selected items
			ListView.SelectedIndexCollection indices = listViewDeriveList.SelectedIndices;
			if (indices.Count > 0)
				listViewDeriveList.Items.RemoveAt(indices[0]);
		}
		
		/// <summary>
		/// Rows are applied strictly top to bottom with no operator precedence, so "+A, *2, -B"
		/// gives (A*2)-B.
		/// </summary>
		private void okButton_Click(object sender, EventArgs e)
		{
			int index;
			string item;
			string operation;
			
			// Temporary holder
			DeriveGraphDataMode deriveMode;
			
			NorveTorData graphData = null;
			derivedGraphData = null;
			
			// Add each item in the list
			for (index = 0; index < listViewDeriveList.Items.Count; index++)
			{
				// The inverse of the switch in AddListItem; any symbol other than "*", "/" or "-"
				// counts as add.
				operation = listViewDeriveList.Items[index].Text;
				item = listViewDeriveList.Items[index].SubItems[1].Text;
				
				// Set the mode
				switch(operation[0])
				{
					case '*':
						deriveMode = DeriveGraphDataMode.DeriveMultiply;
						break;
					case '/':
						deriveMode = DeriveGraphDataMode.DeriveDivide;
						break;
					case '-':
						deriveMode = DeriveGraphDataMode.DeriveSubtract;
						break;
					default:
						deriveMode = DeriveGraphDataMode.DeriveAdd;
						break;
				}
				
				// Check for a graph item
				if (item.StartsWith("["))
				{
					// Parses a graph reference of the form "[3:7]": the digits before the colon go
					// to partA ("3") and those before "]" go to partB ("7"). These become
					// graphIndex1 = 3 and graphIndex2 = 7 for GetGraphData.
					int i = 1;
					string partA = "";
					string partB = "";
					
					while(item[i] != ':')
						partA = partA + item[i++];
					i++;
					
					while(item[i] != ']')
						partB = partB + item[i++];
					
					int graphIndex1 = System.Convert.ToInt32(partA);
					int graphIndex2 = System.Convert.ToInt32(partB);
					
					// Derive from this graph
					if (parentForm.GetGraphData(graphIndex1, graphIndex2, ref graphData))
					{
						
						// Combine the data
						NorveTorData combinedGraphData = null;
						// The first graph is combined with a null second graph, which copies it as
						// the starting result. With subtract, that copy is negated, so "-A" as the
						// first graph row starts from -A. Later graphs are combined with the
						// running result as data1.
						if (derivedGraphData == null)
						{
							NorveTorData nullGraphData = null;
							this.DeriveGraphDataCombine(out combinedGraphData, ref graphData, ref nullGraphData, deriveMode);
						}
						else
							this.DeriveGraphDataCombine(out combinedGraphData, ref derivedGraphData, ref graphData, deriveMode);
						
						// DeriveGraphDataCombine returns null when the two graphs differ in type
						// or sample time, or do not overlap. In that case the running result
						// becomes null, later constants are skipped, and the next graph row starts
						// over.
						derivedGraphData = combinedGraphData;
					}
				}
				else if (derivedGraphData != null)
				{
					// Apply a value
					double value = System.Convert.ToDouble(item);
					// Constant rows that come before any combined graph have no effect, because
					// there is no data yet to apply them to. The double is narrowed to float here.
					this.DeriveGraphDataApplyConstant(ref derivedGraphData, (float)value, deriveMode);
				}
			}
			
			// Apply some default values; an empty list, or one of values only, derives nothing
			if (derivedGraphData != null)
			{
				// Meter read fields copied from the source graph are cleared, and the user's title
				// replaces the copied one.
				derivedGraphData.graphData.dataInfo.meterRead = 0;
				derivedGraphData.graphData.dataInfo.meterReadPointIndex = 0;
				derivedGraphData.graphData.dataInfo.meterReadPulsesTimeUTCTicks = 0;
				derivedGraphData.graphData.dataInfo.meterReadPulses = 0;
				derivedGraphData.graphData.graphTitle = textBoxDerivedGraphName.Text;
			}
			
			// Done
			DialogResult = DialogResult.OK;
			Close();
		}
		
		private void cancelButton_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
		
		// Method to apply a constant to a graph
		public void DeriveGraphDataApplyConstant(ref NorveTorData graphData, float constant, DeriveGraphDataMode deriveMode)
		{
			// A null graph is left untouched. Only block 0 is changed, for dataInfo.length points.
			// Dividing by zero sets a point to 0 instead of producing infinity or NaN; for
			// example, 5 / 2 gives 2.5 but 5 / 0 gives 0.
			if(graphData != null)
			{
				for(Int64 i = 0; i < graphData.graphData.dataInfo.length; i++)
				{
					switch(deriveMode)
					{
						case DeriveGraphDataMode.DeriveSubtract:
							graphData.graphData.dataBlocks[0].data[i].yValue -= constant;
							break;
						case DeriveGraphDataMode.DeriveMultiply:
							graphData.graphData.dataBlocks[0].data[i].yValue *= constant;
							break;
						case DeriveGraphDataMode.DeriveDivide:
							if (constant != 0)
								graphData.graphData.dataBlocks[0].data[i].yValue /= constant;
							else
								graphData.graphData.dataBlocks[0].data[i].yValue = 0;
							break;
						default:
							graphData.graphData.dataBlocks[0].data[i].yValue += constant;
							break;
					}
				}
			}
		}
		
		// Method to derive one graph from another
		public void DeriveGraphDataCombine(out NorveTorData graphData, ref NorveTorData data1, ref NorveTorData data2, DeriveGraphDataMode deriveMode)
		{
			// The result stays null unless data1 is present and, when data2 is given, the two
			// graphs pass the compatibility check below.
			graphData = null;
			if (data1 != null)
			{
				// Requires the same data type and sample time, and time ranges that meet. The four
				// cases cover data1 starting earlier, data1 containing data2, data2 containing
				// data1, and data1 ending later. Ranges that only touch at an endpoint still
				// count.
				if (data2 != null)
				{
					// Check the that the data types are the same, the sample times are the same and the times overlap
					if (data1.graphData.dataType == data2.graphData.dataType && 
					    data1.graphData.dataInfo.sampleTimeTicks == data2.graphData.dataInfo.sampleTimeTicks && 
					    ((data1.graphData.dataInfo.startTimeUTCTicks < data2.graphData.dataInfo.startTimeUTCTicks && 
					      data1.graphData.dataInfo.graphEndTimeUTCTicks <= data2.graphData.dataInfo.graphEndTimeUTCTicks && 
					      data1.graphData.dataInfo.graphEndTimeUTCTicks >= data2.graphData.dataInfo.startTimeUTCTicks) || 
					     (data1.graphData.dataInfo.startTimeUTCTicks <= data2.graphData.dataInfo.startTimeUTCTicks && 
					      data1.graphData.dataInfo.graphEndTimeUTCTicks >= data2.graphData.dataInfo.graphEndTimeUTCTicks) || 
					     (data1.graphData.dataInfo.startTimeUTCTicks >= data2.graphData.dataInfo.startTimeUTCTicks && 
					      data1.graphData.dataInfo.graphEndTimeUTCTicks <= data2.graphData.dataInfo.graphEndTimeUTCTicks) || 
					     (data1.graphData.dataInfo.startTimeUTCTicks >= data2.graphData.dataInfo.startTimeUTCTicks && 
					      data1.graphData.dataInfo.graphEndTimeUTCTicks >= data2.graphData.dataInfo.graphEndTimeUTCTicks && 
					      data1.graphData.dataInfo.startTimeUTCTicks <= data2.graphData.dataInfo.graphEndTimeUTCTicks)))
					{
						// Create the Graph Data block
						graphData = new norvetor.NorveTorData(NorveTorData.GraphDataType.TimeSeries,"");

						// Make a copy
						graphData.Copy(data1, true);

						// Set some values
						graphData.graphData.dataSource = NorveTorData.GraphDataSource.DerivedUnitData;
						graphData.graphData.dataInfo.sampleTimeTicks = data1.graphData.dataInfo.sampleTimeTicks;
						// The result covers the intersection of the two ranges: the later start
						// and the earlier end. For example, data1 10..100 and data2 40..130 with
						// sample time 10 give start 40, end 100, length 6, startIndex1 3 and
						// startIndex2 0.
						if (data1.graphData.dataInfo.startTimeUTCTicks > data2.graphData.dataInfo.startTimeUTCTicks)
							graphData.graphData.dataInfo.startTimeUTCTicks = data1.graphData.dataInfo.startTimeUTCTicks;
						else
							graphData.graphData.dataInfo.startTimeUTCTicks = data2.graphData.dataInfo.startTimeUTCTicks;
						if (data1.graphData.dataInfo.graphEndTimeUTCTicks < data2.graphData.dataInfo.graphEndTimeUTCTicks)
							graphData.graphData.dataInfo.graphEndTimeUTCTicks = data1.graphData.dataInfo.graphEndTimeUTCTicks;
						else
							graphData.graphData.dataInfo.graphEndTimeUTCTicks = data2.graphData.dataInfo.graphEndTimeUTCTicks;
						graphData.graphData.dataInfo.length = (graphData.graphData.dataInfo.graphEndTimeUTCTicks - graphData.graphData.dataInfo.startTimeUTCTicks) / graphData.graphData.dataInfo.sampleTimeTicks;

						// Calculate the start data point index
						Int64 startIndex1 = (graphData.graphData.dataInfo.startTimeUTCTicks - data1.graphData.dataInfo.startTimeUTCTicks) / graphData.graphData.dataInfo.sampleTimeTicks;
						Int64 startIndex2 = (graphData.graphData.dataInfo.startTimeUTCTicks - data2.graphData.dataInfo.startTimeUTCTicks) / graphData.graphData.dataInfo.sampleTimeTicks;

						// Filter the graph data
						graphData.graphData.dataBlocks = new norvetor.NorveTorData.graphDataBlock[1];
						graphData.graphData.dataBlocks[0].dataStartIndex = 0;						
						graphData.graphData.dataBlocks[0].data = new norvetor.NorveTorData.graphDataValue[graphData.graphData.dataInfo.length];

						// Add the data
						for(Int64 i = 0; i < graphData.graphData.dataInfo.length; i++)
						{
							// Start with the first graph
							graphData.graphData.dataBlocks[0].data[i].yValue = data1.GetGraphDataValue(startIndex1 + i).yValue;
	
							// Get the combined data value
							float combinedData = data2.GetGraphDataValue(startIndex2 + i).yValue;

							// Apply the derivation mode
							switch(deriveMode)
							{
								case DeriveGraphDataMode.DeriveSubtract:
									graphData.graphData.dataBlocks[0].data[i].yValue -= combinedData;
									break;
								case DeriveGraphDataMode.DeriveMultiply:
									graphData.graphData.dataBlocks[0].data[i].yValue *= combinedData;
									break;
								case DeriveGraphDataMode.DeriveDivide:
									// As with constants, division by a zero point gives 0.
									if (combinedData != 0)
										graphData.graphData.dataBlocks[0].data[i].yValue /= combinedData;
									else
										graphData.graphData.dataBlocks[0].data[i].yValue = 0;
									break;
								default:
									graphData.graphData.dataBlocks[0].data[i].yValue += combinedData;
									break;
							}
							
							// Copy old data into new graph
							graphData.graphData.dataBlocks[0].data[i].dataFlag = data1.GetGraphDataValue(startIndex1 + i).dataFlag;

							// Apply new data
							graphData.graphData.dataBlocks[0].data[i].dataFlag |= data2.GetGraphDataValue(startIndex2 + i).dataFlag;							
						}
					}
				}
				else
				{
					// Create the Graph Data block
					graphData = new norvetor.NorveTorData(NorveTorData.GraphDataType.TimeSeries,"");

					// Copy one graph
					graphData.Copy(data1, true);
					
					// Negate the values when subtracting
					if (deriveMode == DeriveGraphDataMode.DeriveSubtract)
					{
						// Without a second graph, subtract treats data1 as the subtrahend from
						// zero, so every value is negated; the other modes keep the copy as it is.
						for(Int64 i = 0; i < graphData.graphData.dataInfo.length; i++)
							graphData.graphData.dataBlocks[0].data[i].yValue = -graphData.graphData.dataBlocks[0].data[i].yValue;
					}																				
					
					// Set some values
					graphData.graphData.dataSource = NorveTorData.GraphDataSource.DerivedUnitData;
				}
			}
		}
	}
}
