/*
 * Converts every path in srcMboxFiles, one at a time. For each path it works out a source root,
 * recreates the folders between that root and the file under the output folder, and passes the
 * resulting target folder and the file to ReadFolderStructure. The five Export methods run the
 * same per-file pipeline and differ in the saving type they pass, and
 * ExportMboxFilesToDoc also opens a UseOffice Word session before the loop and closes it
 * after. They share form state: srcMboxFiles, cancelRequested (checked before each file),
 * exchangeDomain, and the strSourceDirectory and currentDirectoryPath fields, which each iteration
 * overwrites. After the loop each shows a completion or cancellation message with the output path,
 * adds a trial notice when blDemo is set, then starts processes on the output folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using TopMostMessageBox = QuadeRio.Wizard.TopMostMessageBox;

namespace QuadeRio
{
	public partial class frmMainControl : System.Windows.Forms.Form
	{
		/// <summary>
		/// Runs the shared pipeline with the EML saving type. A failure on one file is caught by the per-file
		/// catch, which adds the file to skippedFiles for the summary, so the remaining files still
		/// run. An exception outside the loop ends in a plain message box showing its text.
		/// </summary>
		private void ExportMboxFilesToEml()
		{
			try
			{
				string savePath; //needs to kept since it is used at the end of the function

				// Counts consecutive files that share the same parent folder and is handed to
				// ReadFolderStructure. For files A\1, A\2 and B\3 it takes the values 1, 2 and 1.
				int nFolderFileCounter = 0;
				string strOriginalDirectory = String.Empty;

				int savingType = (int)SaveType.EML;

				// Starts from the current field value and is recomputed whenever
				// strSourceDirectory is reassigned below. When exchangeDomain is non-empty it
				// keeps this starting length for the whole run, so every file's relative path is
				// cut at the same point.
				int iSourceLength = strSourceDirectory.Length;

				int i = 0;
				
				string strFirstFolder;
				string strTargetDirectory;
				string strParentTargetDirectory = String.Empty;
				string strRootFolderName = String.Empty;
				
				// Files are handled in list order. The cancel flag is read only at the top of each
				// iteration, so a cancel takes effect once the current file's ReadFolderStructure
				// call has returned.
				for(i = 0;i < srcMboxFiles.Count; i++)
				{
					try  
					{	
						if(cancelRequested)
						{
							break;
						}
						else
						{
							#region Source directory path or root path of Source directory
							//************************************************************
							//To get the Source directory path or root path of Source directory
							//**************************************************************
							try
							{
								// With no exchangeDomain set, the source root is derived again for
								// each file. It is the path up to the first occurrence of lookup
								// string 503 found at or after index 3, or the first three
								// characters of the path when there is none. A path shorter than
								// three characters throws here, and the empty catch leaves
								// strSourceDirectory at its previous value.
								if(exchangeDomain.Length==0)
								{
									int iColon = srcMboxFiles[i].ToString().IndexOf(Bootstrap.StringLookup.GetString(503), 3);
									if(iColon!=-1)
									{
										strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, iColon);
										iSourceLength = strSourceDirectory.Length; 
									}
									else
									{
										strSourceDirectory = srcMboxFiles[i].ToString().Substring(0,3);
										iSourceLength = strSourceDirectory.Length; 
									}
								}
							}
							catch{}
							#endregion
							#region To get file name from array list 
							strFirstFolder = String.Empty;

							// The file's parent folder becomes currentDirectoryPath. When it is
							// longer than 40 characters only its last 40 are kept, placed after
							// lookup string 521, so a 55-character folder path loses its first 15
							// characters.
							int iLast1 = srcMboxFiles[i].ToString().LastIndexOf('\\');
							if(iLast1!=-1)
							{
								strFirstFolder = srcMboxFiles[i].ToString().Substring(iLast1+1);
								currentDirectoryPath = srcMboxFiles[i].ToString().Substring(0, iLast1);
								String strBackSp = currentDirectoryPath;
								if(strBackSp.Length > 40)
								{
									strBackSp = strBackSp.Remove(0, strBackSp.Length - 40);
									strBackSp = Bootstrap.StringLookup.GetString(521) + strBackSp;
								}
								currentDirectoryPath = strBackSp;
								iLast1 = strFirstFolder.LastIndexOf('.');
								if(iLast1!=-1)
									strFirstFolder = strFirstFolder.Substring(0, iLast1);
							}
							#endregion

							//************************************************
							// Get the root folder name of the source directory and
							// create a folder with that name under the target directory
							// if it does not exist.
							//************************************************
							strTargetDirectory = String.Empty;
							strParentTargetDirectory = String.Empty;
							strRootFolderName = String.Empty;

							// The last segment of the source root names a folder created under the
							// output folder: a source root of D:\Data\Mail with output O:\Out
							// gives a target base of O:\Out\Mail. A root with no backslash uses
							// the output folder itself as the base. Creation errors here are
							// ignored.
							iLast1 = strSourceDirectory.LastIndexOf('\\');
							if(iLast1!=-1)
							{
								strRootFolderName = strSourceDirectory.Substring(iLast1+1);
								strTargetDirectory = strRootFolderName;
								try
								{
									strParentTargetDirectory = ""+outputPathTextBox.Text+'\\';
									strParentTargetDirectory = strParentTargetDirectory+strTargetDirectory;
									if(!Directory.Exists(strParentTargetDirectory))
									{
										Directory.CreateDirectory(strParentTargetDirectory);
									}
								}
								catch{}
							}
							else
							{
								strParentTargetDirectory = outputPathTextBox.Text;
							}
							
							//************************************************
							// To Get source path start from root path and
							// create each of its folders under the target directory.
							//************************************************
                            string strSubFolder = GetPathBelowRoot(srcMboxFiles[i].ToString(), iSourceLength);
							// The relative path is whatever follows the source root and one
							// separator, which a root such as C:\ already ends in. For
							// D:\Data\Mail\Work\Old\x.mbox with a root length of 12
							// it is Work\Old\x.mbox, and the loop below turns the base into
							// O:\Out\Mail\Work\Old. When the source root has no backslash, no
							// subfolders are recreated. A file path shorter than the root plus one
							// character throws above, and the per-file catch skips that file.
							iLast1 = strSourceDirectory.LastIndexOf('\\');
							
							if(iLast1!=-1)
							{
								// The loop exits only through the break once no backslash remains.
								// Each pass strips one segment and its separator, so the remainder
								// always shrinks, and the final segment (the file name) is never
								// turned into a folder.
								while(iLast1!=-1)
								{
									iLast1 = strSubFolder.IndexOf('\\');
									if(iLast1==-1)
									{
										break;
									}
									else
									{
										string strStr = strSubFolder.Substring(0, iLast1);
										// Both branches extend the target path by the same
										// segment, and only a missing folder is created. An
										// exception from CreateDirectory reaches the per-file
										// catch, so that file is skipped and the loop moves on.
										if(!Directory.Exists(strParentTargetDirectory +'\\'+strStr))
										{
											strParentTargetDirectory = strParentTargetDirectory+'\\'+strStr;
											Directory.CreateDirectory(strParentTargetDirectory);
										}
										else
										{
											strParentTargetDirectory = strParentTargetDirectory+'\\'+strStr;
										}
										strSubFolder = strSubFolder.Remove(0, iLast1+1);
									}
								}
							}

							string strSource = String.Empty;
							// Remembers the last parent folder seen. The first file, or a file in
							// the same folder as the previous one, increments the tracker, and any
							// other folder restarts it at 1. A path with no backslash sets the
							// tracker to the loop index instead.
							int iLast2 = srcMboxFiles[i].ToString().LastIndexOf('\\');
							if(iLast2!=-1)
							{
								strSource = srcMboxFiles[i].ToString().Substring(0, iLast2);

								if(strSource == strOriginalDirectory || strOriginalDirectory.Length==0)
									nFolderFileCounter++;
								else
									nFolderFileCounter=1;
								strOriginalDirectory = strSource;
							}
							else
							{
								//for root path
								nFolderFileCounter = i;
							}

							// Passes the tracker, the saving type, null, the recreated target folder, the
							// full source path and an empty string. This call is the only per-file
							// work left after the folders are prepared.
							ReadFolderStructure(nFolderFileCounter, savingType, null, strParentTargetDirectory, srcMboxFiles[i].ToString(),"");
						}
					}
					catch{ skippedFiles.Add(srcMboxFiles[i]); }
				}

				// The summary starts with lookup 588 after a cancel or lookup 627 otherwise,
				// followed by lookup 696 and the trimmed output path, so it reports the output
				// location in both cases.
				string strCompleted;
				if(cancelRequested) 
					strCompleted = Bootstrap.StringLookup.GetString(588);
				else
					strCompleted = Bootstrap.StringLookup.GetString(627);
				strCompleted = strCompleted + Bootstrap.StringLookup.GetString(696) + outputPathTextBox.Text.Trim() + getSkippedInfo();
				savePath = outputPathTextBox.Text;
				// ResetForm runs before any message is shown. The last Process.Start reads
				// outputPathTextBox again after this reset, unlike savePath, which was read before
				// it.
				ResetForm();
				string strCaption = strMessageBoxCaption;
				TopMostMessageBox.Show(strCompleted, strCaption);
				
				// The trial notice follows the summary only when blDemo is set, whether the run
				// finished or was cancelled.
				if (blDemo)
				{
                    string strDemo = Bootstrap.StringLookup.GetString(763);
                    DialogResult dr = TopMostMessageBox.Show(strDemo, strMessageBoxCaption);
				}
				
				// Starts the program named by lookup 1011 with the output folder as its argument,
				// and only if that folder exists. An exception here is not caught locally and goes
				// to the outer catch.
				if(Directory.Exists(savePath))
				{
					Process.Start(Bootstrap.StringLookup.GetString(1011), savePath);
				}
				// Starts whatever GetDirectoryName returns for the trimmed output path, and any
				// failure is ignored.
				try
				{ 
					Process.Start(GetDirectoryName(outputPathTextBox.Text.Trim()));	
				}
				catch{}
            }
            catch (Exception er)
            {
				// An exception from the summary steps, such as the Process.Start on the output
				// folder, ends the method here and shows its bare message text.
				MessageBox.Show(er.Message);
            }
		}

		/// <summary>
		/// Same per-file pipeline as ExportMboxFilesToEml, but with the MSG saving type passed to
		/// ReadFolderStructure. Here savePath is a local declared just before ResetForm.
		/// </summary>
		private void ExportMboxFilesToMsg()
		{
			try
			{
				int nFolderFileCounter = 0;
				string strOriginalDirectory = String.Empty;

				int savingType = (int)SaveType.MSG;

				// Seeds the cut position from the source root already held by the form. It only
				// changes when the per-file step below reassigns strSourceDirectory.
				int iSourceLength = strSourceDirectory.Length;

				string strFirstFolder;
				int i = 0;
				string strTargetDirectory;
				string strParentTargetDirectory = String.Empty;
				string strRootFolderName = String.Empty;
				
				for(i = 0;i < srcMboxFiles.Count; i++)
				{
					try  
					{	
						// Cancellation is checked once per file, before any folders are created
						// for it.
						if(cancelRequested)
						{
							break;
						}
						else
						{
							#region Source directory path or root path of Source directory
							//************************************************************
							//To get the Source directory path or root path of Source directory
							//**************************************************************
							try
							{
								// Same root rule as ExportMboxFilesToEml: the text up to lookup
								// string 503 searched from index 3, otherwise the first three
								// characters. The result persists in the field after the method
								// ends.
								if(exchangeDomain.Length==0)
								{
									int iCol = srcMboxFiles[i].ToString().IndexOf(Bootstrap.StringLookup.GetString(503), 3);
									if(iCol!=-1)
									{
										strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, iCol);
										iSourceLength = strSourceDirectory.Length; 
									}
									else
									{
										strSourceDirectory = srcMboxFiles[i].ToString().Substring(0,3);
										iSourceLength = strSourceDirectory.Length;
									}
								}
							}
							catch{}
							#endregion
							#region To get file name from array list 
							strFirstFolder = String.Empty;
							// currentDirectoryPath is trimmed to its last 40 characters behind
							// lookup 521. A folder path of exactly 40 characters is kept whole.
							int iLast1 = srcMboxFiles[i].ToString().LastIndexOf('\\');
							if(iLast1!=-1)
							{
								strFirstFolder = srcMboxFiles[i].ToString().Substring(iLast1+1);
								currentDirectoryPath = srcMboxFiles[i].ToString().Substring(0, iLast1);
								String strBackSp = currentDirectoryPath;
								if(strBackSp.Length>40)
								{
									strBackSp = strBackSp.Remove(0, strBackSp.Length-40);
									strBackSp = Bootstrap.StringLookup.GetString(521) + strBackSp;
								}
								currentDirectoryPath = strBackSp;
								iLast1 = strFirstFolder.LastIndexOf('.');
								if(iLast1!=-1)
									strFirstFolder = strFirstFolder.Substring(0, iLast1);
							}
							#endregion
							#region Create directory if does not exist
							//************************************************
							// Get the root folder name of the source directory and
							// create a folder with that name under the target directory
							// if it does not exist.
							//************************************************
							strTargetDirectory = String.Empty;
							strParentTargetDirectory = String.Empty;
							strRootFolderName = String.Empty;
							// Uses its own index variable, but the base folder is built the same
							// way: output folder, a backslash, then the last segment of the source
							// root.
							int iLast1a = strSourceDirectory.LastIndexOf('\\');
							if(iLast1a!=-1)
							{
								strRootFolderName = strSourceDirectory.Substring(iLast1a+1);
								strTargetDirectory = strRootFolderName;
								try
								{
									strParentTargetDirectory = ""+outputPathTextBox.Text+'\\';
									strParentTargetDirectory = strParentTargetDirectory+strTargetDirectory;
									if(!Directory.Exists(strParentTargetDirectory))
									{
										Directory.CreateDirectory(strParentTargetDirectory);
									}
								}
								catch{}
							}
							else
							{
                                // Without a backslash in the source root, subfolders are not
                                // rebuilt either, so every file's target is the bare output
                                // folder.
                                strParentTargetDirectory = "" + outputPathTextBox.Text;
							}
							#endregion
							#region To Get source path start from root path
							//************************************************
							// To Get source path start from root path and
							// create each of its folders under the target directory.
							//************************************************
                            string strSubFolder = GetPathBelowRoot(srcMboxFiles[i].ToString(), iSourceLength);
							// Walks the relative path one folder at a time, appending and creating
							// each missing folder, and stops at the file name.
							int iLast1b = strSourceDirectory.LastIndexOf('\\');
							if(iLast1b!=-1)
							{
								while(iLast1b!=-1)
								{
									iLast1b = strSubFolder.IndexOf('\\');
									if(iLast1b==-1)
									{
										break;
									}
									else
									{
										string strStr = strSubFolder.Substring(0, iLast1b);
										// An existing folder is reused. Either way the target path
										// grows by exactly one segment per pass.
										if(!Directory.Exists(strParentTargetDirectory +'\\'+strStr))
										{
											strParentTargetDirectory = strParentTargetDirectory+'\\'+strStr;
											Directory.CreateDirectory(strParentTargetDirectory);
										}
										else
										{
											strParentTargetDirectory = strParentTargetDirectory+'\\'+strStr;
										}
										strSubFolder = strSubFolder.Remove(0, iLast1b+1);
									}
								}
							}
							#endregion
							#region Source path start from original folder path before root path
							// The tracker resets to 1 whenever the parent folder changes from the
							// previous file, and counts up while it stays the same.
							string strSource = String.Empty;
							int iLast2 = srcMboxFiles[i].ToString().LastIndexOf('\\');
							if(iLast2!=-1)
							{
								strSource = srcMboxFiles[i].ToString().Substring(0, iLast2);
								if(strSource == strOriginalDirectory || strOriginalDirectory.Length==0)
									nFolderFileCounter++;
								else
									nFolderFileCounter=1;
								strOriginalDirectory = strSource;
							}
							else
							{
								//for root path
								nFolderFileCounter = i;
							}
							#endregion
                            // The target folder passed here is the deepest recreated folder for
                            // this file. For a file directly under the source root it is just the
                            // base folder.
                            ReadFolderStructure(nFolderFileCounter, savingType, null, strParentTargetDirectory, srcMboxFiles[i].ToString(),"");
						}
					}
					catch{ skippedFiles.Add(srcMboxFiles[i]); }
				}
				
				// Lookup 588 is chosen when the loop was left through a cancel, and lookup 627
				// otherwise.
				string strCompleted;
				if(cancelRequested) 
					strCompleted = Bootstrap.StringLookup.GetString(588);
				else
					strCompleted = Bootstrap.StringLookup.GetString(627);
				strCompleted = strCompleted + Bootstrap.StringLookup.GetString(696) + outputPathTextBox.Text.Trim() + getSkippedInfo();
				string savePath = outputPathTextBox.Text;
				ResetForm();
				string strCaption = strMessageBoxCaption;
				TopMostMessageBox.Show(strCompleted, strCaption);
				
                if (blDemo)
                {
                    string strDemo = Bootstrap.StringLookup.GetString(763);
                    DialogResult dr = TopMostMessageBox.Show(strDemo, strMessageBoxCaption);
                }
				
				// The folder program from lookup 1011 is launched only when the saved output path
				// exists on disk.
				if(Directory.Exists(savePath))
				{
					Process.Start(Bootstrap.StringLookup.GetString(1011), savePath);
				}
				try
				{ 
					// Launch failures in this last step are swallowed, so they never reach the
					// outer message box.
					Process.Start(GetDirectoryName(outputPathTextBox.Text.Trim()));	
				}
				catch{}
			}
			catch(Exception er)
			{
				MessageBox.Show(er.Message);
			}
		}
		
		/// <summary>
		/// Same per-file pipeline with the PDF saving type passed to ReadFolderStructure. Only the
		/// base-folder concatenation is split differently, and its result is the same.
		/// </summary>
		private void ExportMboxFilesToPdf()
		{
			try
			{
				int nFolderFileCounter = 0;
				string strOriginalDirectory = String.Empty;

				int savingType = (int)SaveType.PDF;

				// Initial cut length taken from the form's current source root, for runs where
				// exchangeDomain is non-empty.
				int iSourceLength = strSourceDirectory.Length;

				string strFirstFolder;
				int i = 0;
				string strTargetDirectory;
				string strParentTargetDirectory = String.Empty;
				string strRootFolderName = String.Empty;
				
				for(i = 0;i < srcMboxFiles.Count; i++)
				{
					try  
					{	
						// Once cancelRequested is set, the loop stops and control falls through to
						// the cancellation summary.
						if(cancelRequested)
						{
							break;
						}
						else
						{
							#region Source directory path or root path of Source directory
							//************************************************************
							//To get the Source directory path or root path of Source directory
							//**************************************************************
							try
							{
								// The derived root replaces the shared field, so every later file
								// and later runs start from the most recently derived root.
								if(exchangeDomain.Length==0)
								{
									int iCol = srcMboxFiles[i].ToString().IndexOf(Bootstrap.StringLookup.GetString(503), 3);
									if(iCol!=-1)
									{
										strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, iCol);
										iSourceLength = strSourceDirectory.Length; 
									}
									else
									{
										strSourceDirectory = srcMboxFiles[i].ToString().Substring(0,3);
										iSourceLength = strSourceDirectory.Length;
									}
								}
							}
							catch{}
							#endregion
							#region To get file name from array list 
							strFirstFolder = String.Empty;
							// Splits the path at its last backslash: the part before it feeds the
							// trimmed currentDirectoryPath.
							int iLast1 = srcMboxFiles[i].ToString().LastIndexOf('\\');
							if(iLast1!=-1)
							{
								strFirstFolder = srcMboxFiles[i].ToString().Substring(iLast1+1);
								currentDirectoryPath = srcMboxFiles[i].ToString().Substring(0, iLast1);
								String strBackSp = currentDirectoryPath;
								if(strBackSp.Length>40)
								{
									strBackSp = strBackSp.Remove(0, strBackSp.Length-40);
									strBackSp = Bootstrap.StringLookup.GetString(521) + strBackSp;
								}
								currentDirectoryPath = strBackSp;
								iLast1 = strFirstFolder.LastIndexOf('.');
								if(iLast1!=-1)
									strFirstFolder = strFirstFolder.Substring(0, iLast1);
							}
							#endregion
							#region Create directory if does not exist
							//************************************************
							// Get the root folder name of the source directory and
							// create a folder with that name under the target directory
							// if it does not exist.
							//************************************************
							strTargetDirectory = String.Empty;
							strParentTargetDirectory = String.Empty;
							strRootFolderName = String.Empty;
							int iLast1a = strSourceDirectory.LastIndexOf('\\');
							if(iLast1a!=-1)
							{
								strRootFolderName = strSourceDirectory.Substring(iLast1a+1);
								strTargetDirectory = strRootFolderName;
								try
								{
                                    // The output text and the root folder name are joined with a
                                    // backslash, giving the same base folder as in the MSG and
                                    // EML variants.
                                    strParentTargetDirectory = "" + outputPathTextBox.Text;
									strParentTargetDirectory = strParentTargetDirectory+'\\'+strTargetDirectory;
									if(!Directory.Exists(strParentTargetDirectory))
									{
										Directory.CreateDirectory(strParentTargetDirectory);
									}
								}
								catch{}
							}
							else
							{
                                strParentTargetDirectory = "" + outputPathTextBox.Text;
							}
							#endregion
							#region To Get source path start from root path
							//************************************************
							// To Get source path start from root path and
							// create each of its folders under the target directory.
							//************************************************
                            string strSubFolder = GetPathBelowRoot(srcMboxFiles[i].ToString(), iSourceLength);
							// The subfolder loop runs only when the source root contains a
							// backslash, matching the base-folder rule above.
							int iLast1b = strSourceDirectory.LastIndexOf('\\');
							if(iLast1b!=-1)
							{
								while(iLast1b!=-1)
								{
									iLast1b = strSubFolder.IndexOf('\\');
									if(iLast1b==-1)
									{
										break;
									}
									else
									{
										string strStr = strSubFolder.Substring(0, iLast1b);
										// Nested folders are created one level at a time in the
										// order they appear in the relative path.
										if(!Directory.Exists(strParentTargetDirectory+'\\'+strStr))
										{
											strParentTargetDirectory = strParentTargetDirectory+'\\'+strStr;
											Directory.CreateDirectory(strParentTargetDirectory);
										}
										else
										{
											strParentTargetDirectory = strParentTargetDirectory+'\\'+strStr;
										}
										strSubFolder = strSubFolder.Remove(0, iLast1b+1);
									}
								}
							}
							#endregion
							#region Source path start from original folder path before root path
							string strSource = String.Empty;
							int iLast2 = srcMboxFiles[i].ToString().LastIndexOf('\\');
							// With no backslash in the file path, the tracker takes the loop
							// index, so it reflects the file's position in the list.
							if(iLast2!=-1)
							{
								strSource = srcMboxFiles[i].ToString().Substring(0, iLast2);
								if(strSource == strOriginalDirectory || strOriginalDirectory.Length==0)
									nFolderFileCounter++;
								else
									nFolderFileCounter=1;
								strOriginalDirectory = strSource;
							}
							else
							{
								//for root path
								nFolderFileCounter = i;
							}
							#endregion
                            // The PDF saving type is the only argument value that differs from the
                            // other variants' calls.
                            ReadFolderStructure(nFolderFileCounter, savingType, null, strParentTargetDirectory, srcMboxFiles[i].ToString(),"");
						}
					}
					catch{ skippedFiles.Add(srcMboxFiles[i]); }
				}
				
				string strCompleted;
				if(cancelRequested) 
					strCompleted = Bootstrap.StringLookup.GetString(588);
				else
					strCompleted = Bootstrap.StringLookup.GetString(627);
				strCompleted = strCompleted + Bootstrap.StringLookup.GetString(696) + outputPathTextBox.Text.Trim() + getSkippedInfo();
				string savePath = outputPathTextBox.Text;
				ResetForm();
				string strCaption = strMessageBoxCaption;
				// The summary box is shown after ResetForm, followed by the trial notice when
				// blDemo is set.
				TopMostMessageBox.Show(strCompleted, strCaption);
				
                if (blDemo)
                {
                    string strDemo = Bootstrap.StringLookup.GetString(763);
                    DialogResult dr = TopMostMessageBox.Show(strDemo, strMessageBoxCaption);
                }
				
				// The output folder is opened through lookup 1011 only after both message boxes
				// have been shown.
				if(Directory.Exists(savePath))
				{
					Process.Start(Bootstrap.StringLookup.GetString(1011), savePath);
				}
				try
				{ 
					Process.Start(GetDirectoryName(outputPathTextBox.Text.Trim()));	
				}
				catch{}
			}
			catch(Exception er)
			{
				// Reports exceptions from outside the per-file loop, for example from the
				// Process.Start on the output folder.
				MessageBox.Show(er.Message);
			}
		}

		/// <summary>
		/// Same per-file pipeline with the TXT saving type passed to ReadFolderStructure. The structure and
		/// error handling match ExportMboxFilesToPdf step for step.
		/// </summary>
		private void ExportMboxFilesToTxt()
		{
			try
			{
				int nFolderFileCounter = 0;
				string strOriginalDirectory = String.Empty;

				int savingType = (int)SaveType.TXT;

				// Starting cut length from the form's current source root, kept for the whole run
				// when exchangeDomain is non-empty.
				int iSourceLength = strSourceDirectory.Length;

				string strFirstFolder;
				int i = 0;
				string strTargetDirectory;
				string strParentTargetDirectory = String.Empty;
				string strRootFolderName = String.Empty;
				
				for(i = 0;i < srcMboxFiles.Count; i++)
				{
					try  
					{	
						if(cancelRequested)
						{
							break;
						}
						else
						{
							#region Source directory path or root path of Source directory
							//************************************************************
							//To get the Source directory path or root path of Source directory
							//**************************************************************
							try
							{
								if(exchangeDomain.Length==0)
								{
									// Searching from index 3 means an occurrence of lookup string
									// 503 within the first three characters is never used as the
									// root end.
									int iCol = srcMboxFiles[i].ToString().IndexOf(Bootstrap.StringLookup.GetString(503), 3);
									if(iCol!=-1)
									{
										strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, iCol);
										iSourceLength = strSourceDirectory.Length; 
									}
									else
									{
										strSourceDirectory = srcMboxFiles[i].ToString().Substring(0,3);
										iSourceLength = strSourceDirectory.Length;
									}
								}
							}
							catch{}
							#endregion
							#region To get file name from array list 
							strFirstFolder = String.Empty;
							int iLast1 = srcMboxFiles[i].ToString().LastIndexOf('\\');
							if(iLast1!=-1)
							{
								strFirstFolder = srcMboxFiles[i].ToString().Substring(iLast1+1);
								// The parent folder is taken before the extension is stripped from
								// the file name, so dots in folder names do not affect it.
								currentDirectoryPath = srcMboxFiles[i].ToString().Substring(0, iLast1);
								String strBackSp = currentDirectoryPath;
								if(strBackSp.Length>40)
								{
									strBackSp = strBackSp.Remove(0, strBackSp.Length-40);
									strBackSp = Bootstrap.StringLookup.GetString(521) + strBackSp;
								}
								currentDirectoryPath = strBackSp;
								iLast1 = strFirstFolder.LastIndexOf('.');
								if(iLast1!=-1)
									strFirstFolder = strFirstFolder.Substring(0, iLast1);
							}
							#endregion
							#region Create directory if does not exist
							//************************************************
							// Get the root folder name of the source directory and
							// create a folder with that name under the target directory
							// if it does not exist.
							//************************************************
							strTargetDirectory = String.Empty;
							strParentTargetDirectory = String.Empty;
							strRootFolderName = String.Empty;
							// The base folder is recomputed from scratch for each file, because
							// the source root can change from file to file.
							int iLast1a = strSourceDirectory.LastIndexOf('\\');
							if(iLast1a!=-1)
							{
								strRootFolderName = strSourceDirectory.Substring(iLast1a+1);
								strTargetDirectory = strRootFolderName;
								try
								{
                                    strParentTargetDirectory = "" + outputPathTextBox.Text;
									strParentTargetDirectory = strParentTargetDirectory+'\\'+strTargetDirectory;
									if(!Directory.Exists(strParentTargetDirectory))
									{
										Directory.CreateDirectory(strParentTargetDirectory);
									}
								}
								catch{}
							}
							else
							{
                                strParentTargetDirectory = "" + outputPathTextBox.Text;
							}
							#endregion
							#region To Get source path start from root path
							//************************************************
							// To Get source path start from root path and
							// create each of its folders under the target directory.
							//************************************************
                            string strSubFolder = GetPathBelowRoot(srcMboxFiles[i].ToString(), iSourceLength);
							// For D:\Data\Mail\Work\x.mbox and root D:\Data\Mail, the remainder
							// Work\x.mbox adds one folder, Work, to the base.
							int iLast1b = strSourceDirectory.LastIndexOf('\\');
							if(iLast1b!=-1)
							{
								while(iLast1b!=-1)
								{
									iLast1b = strSubFolder.IndexOf('\\');
									if(iLast1b==-1)
									{
										break;
									}
									else
									{
										string strStr = strSubFolder.Substring(0, iLast1b);
										// Existence is checked on the extended path before
										// appending, so repeated files in the same folder cause no
										// new creation.
										if(!Directory.Exists(strParentTargetDirectory+ '\\' +strStr))
										{
											strParentTargetDirectory = strParentTargetDirectory+ '\\' +strStr;
											Directory.CreateDirectory(strParentTargetDirectory);
										}
										else
										{
											strParentTargetDirectory = strParentTargetDirectory+ '\\' +strStr;
										}
										strSubFolder = strSubFolder.Remove(0, iLast1b+1);
									}
								}
							}
							#endregion
							#region Source path start from original folder path before root path
							string strSource = String.Empty;
							int iLast2 = srcMboxFiles[i].ToString().LastIndexOf('\\');
							if(iLast2!=-1)
							{
								// strOriginalDirectory always holds the previous file's parent
								// folder when the next comparison is made.
								strSource = srcMboxFiles[i].ToString().Substring(0, iLast2);
								if(strSource == strOriginalDirectory || strOriginalDirectory.Length==0)
									nFolderFileCounter++;
								else
									nFolderFileCounter=1;
								strOriginalDirectory = strSource;
							}
							else
							{
								//for root path
								nFolderFileCounter = i;
							}
							#endregion
                            // Hands ReadFolderStructure the full source path along with the
                            // recreated target folder for the TXT saving type.
                            ReadFolderStructure(nFolderFileCounter, savingType, null, strParentTargetDirectory, srcMboxFiles[i].ToString(),"");
						}
					}
					catch{ skippedFiles.Add(srcMboxFiles[i]); }
				}

				string strCompleted;
				if(cancelRequested) 
					strCompleted = Bootstrap.StringLookup.GetString(588);
				else
					strCompleted = Bootstrap.StringLookup.GetString(627);
				// The trimmed output path is appended after lookup 696 for both the cancelled and
				// the finished message.
				strCompleted = strCompleted + Bootstrap.StringLookup.GetString(696) + outputPathTextBox.Text.Trim() + getSkippedInfo();
				string savePath = outputPathTextBox.Text;
				ResetForm();
				string strCaption = strMessageBoxCaption;
				TopMostMessageBox.Show(strCompleted, strCaption);
				
                if (blDemo)
                {
                    string strDemo = Bootstrap.StringLookup.GetString(763);
                    DialogResult dr = TopMostMessageBox.Show(strDemo, strMessageBoxCaption);
                }
				
				// Starts the lookup 1011 program on savePath only when that folder exists.
				if(Directory.Exists(savePath))
				{
					Process.Start(Bootstrap.StringLookup.GetString(1011), savePath);
				}
				try
				{ 
					Process.Start(GetDirectoryName(outputPathTextBox.Text.Trim()));	
				}
				catch{}
			}
			catch(Exception er)
			{
				MessageBox.Show(er.Message);
			}
		}

		/// <summary>
		/// Converts with the DOC saving type inside a UseOffice Word session that is opened before the loop
		/// and closed after it. Otherwise it follows the same per-file pipeline as the other
		/// variants.
		/// </summary>
		private void ExportMboxFilesToDoc()
		{
			try
			{
				try
				{
					// A new UseOffice instance is stored in the officeConverter field on every
					// run, with its serial from lookup 2408. If construction throws, the error is
					// ignored and the field keeps its earlier value.
					officeConverter = new SautinSoft.UseOffice();
					officeConverter.Serial = Bootstrap.StringLookup.GetString(2408);
				}
				catch
				{
				}

				int returnValue;
				string strMsg;
				try
				{
					// InitWord is called before any file is read. A return of 4 shows lookup 2431
					// and leaves the method without processing files, without CloseWord and
					// without the summary. Any other return value, or an exception, lets the run
					// continue.
					returnValue = officeConverter.InitWord();
					if(returnValue==4) 
					{
						strMsg = Bootstrap.StringLookup.GetString(2431);
						TopMostMessageBox.Show(strMsg, strMessageBoxCaption);
						return;
					}
				}
				catch
				{
				}

				// The cut length is taken only after the Word setup, from the form's current
				// source root.
				int iSourceLength = strSourceDirectory.Length;
				int nFolderFileCounter = 0;
				string strOriginalDirectory = String.Empty;

				int savingType = (int)SaveType.DOC;

				string strFirstFolder;
				int i = 0;
				string strTargetDirectory;
				string strParentTargetDirectory = String.Empty;
				string strRootFolderName = String.Empty;

				for(i = 0;i < srcMboxFiles.Count; i++)
				{
					try  
					{	
						// Cancellation breaks out of the loop but still reaches CloseWord below.
						if(cancelRequested)
						{
							break;
						}
						else
						{
							#region Source directory path or root path of Source directory
							//************************************************************
							//To get the Source directory path or root path of Source directory
							//**************************************************************
							try
							{
								if(exchangeDomain.Length==0)
								{
									// Root derivation is identical to the other variants and
									// overwrites the shared strSourceDirectory field.
									int iCol = srcMboxFiles[i].ToString().IndexOf(Bootstrap.StringLookup.GetString(503), 3);
									if(iCol!=-1)
									{
										strSourceDirectory = srcMboxFiles[i].ToString().Substring(0, iCol);
										iSourceLength = strSourceDirectory.Length; 
									}
									else
									{
										strSourceDirectory = srcMboxFiles[i].ToString().Substring(0,3);
										iSourceLength = strSourceDirectory.Length;
									}
								}
							}
							catch{}
							#endregion
							#region To get file name from array list 
							strFirstFolder = String.Empty;
							int iLast1 = srcMboxFiles[i].ToString().LastIndexOf('\\');
							if(iLast1!=-1)
							{
								strFirstFolder = srcMboxFiles[i].ToString().Substring(iLast1+1);
								currentDirectoryPath = srcMboxFiles[i].ToString().Substring(0, iLast1);
								String strBackSp = currentDirectoryPath;
								if(strBackSp.Length>40)
								{
									strBackSp = strBackSp.Remove(0, strBackSp.Length-40);
									strBackSp = Bootstrap.StringLookup.GetString(521) + strBackSp;
								}
								currentDirectoryPath = strBackSp;
								iLast1 = strFirstFolder.LastIndexOf('.');
								if(iLast1!=-1)
									strFirstFolder = strFirstFolder.Substring(0, iLast1);
							}
							#endregion
							#region Create directory if does not exist
							//************************************************
							// Get the root folder name of the source directory and
							// create a folder with that name under the target directory
							// if it does not exist.
							//************************************************
							strTargetDirectory = String.Empty;
							strParentTargetDirectory = String.Empty;
							strRootFolderName = String.Empty;
							// The base folder is the output folder plus the source root's last
							// segment, created if missing, with creation errors ignored.
							int iLast1a = strSourceDirectory.LastIndexOf('\\');
							if(iLast1a!=-1)
							{
								strRootFolderName = strSourceDirectory.Substring(iLast1a+1);
								strTargetDirectory = strRootFolderName;
								try
								{
									strParentTargetDirectory = "" + outputPathTextBox.Text;
									strParentTargetDirectory = strParentTargetDirectory+'\\'+strTargetDirectory;
									if(!Directory.Exists(strParentTargetDirectory))
									{
										Directory.CreateDirectory(strParentTargetDirectory);
									}
								}
								catch{}
							}
							else
							{
								strParentTargetDirectory = "" + outputPathTextBox.Text;
							}
							#endregion
							#region To Get source path start from root path
							//************************************************
							// To Get source path start from root path and
							// create each of its folders under the target directory.
							//************************************************
							string strSubFolder = GetPathBelowRoot(srcMboxFiles[i].ToString(), iSourceLength);
							// Relative folders are recreated under the base only when the source
							// root has a backslash.
							int iLast1b = strSourceDirectory.LastIndexOf('\\');
							if(iLast1b!=-1)
							{
								while(iLast1b!=-1)
								{
									iLast1b = strSubFolder.IndexOf('\\');
									if(iLast1b==-1)
									{
										break;
									}
									else
									{
										string strStr = strSubFolder.Substring(0, iLast1b);
										if(!Directory.Exists(strParentTargetDirectory +'\\'+strStr))
										{
											strParentTargetDirectory = strParentTargetDirectory+'\\'+strStr;
											Directory.CreateDirectory(strParentTargetDirectory);
										}
										else
										{
											strParentTargetDirectory = strParentTargetDirectory+'\\'+strStr;
										}
										strSubFolder = strSubFolder.Remove(0, iLast1b+1);
									}
								}
							}
							#endregion
							#region Source path start from original folder path before root path
							string strSource = String.Empty;
							int iLast2 = srcMboxFiles[i].ToString().LastIndexOf('\\');
							if(iLast2!=-1)
							{
								strSource = srcMboxFiles[i].ToString().Substring(0, iLast2);
								// Same run-length count of files sharing a parent folder,
								// restarting at 1 on each change.
								if(strSource == strOriginalDirectory || strOriginalDirectory.Length==0)
									nFolderFileCounter++;
								else
									nFolderFileCounter=1;
								strOriginalDirectory = strSource;
							}
							else
							{
								//for root path
								nFolderFileCounter = i;
							}
							#endregion
							// The Word session opened above stays open for every file handled in
							// this loop.
							ReadFolderStructure(nFolderFileCounter, savingType, null, strParentTargetDirectory, srcMboxFiles[i].ToString(),"");
						}
					}
					catch{ skippedFiles.Add(srcMboxFiles[i]); }
				}

				// CloseWord runs once after the loop, whether it finished or was cancelled, and
				// before ResetForm and the messages. Its errors are ignored.
				try
				{
					officeConverter.CloseWord();
				}
				catch
				{
				}

				string strCompleted;
				if(cancelRequested) 
					strCompleted = Bootstrap.StringLookup.GetString(588);
				else
					strCompleted = Bootstrap.StringLookup.GetString(627);
				strCompleted = strCompleted + Bootstrap.StringLookup.GetString(696) + outputPathTextBox.Text.Trim() + getSkippedInfo();
				string savePath = outputPathTextBox.Text;
				// ResetForm follows CloseWord, so the form is reset only after the Word session
				// has been closed.
				ResetForm();
				string strCaption = strMessageBoxCaption;
				TopMostMessageBox.Show(strCompleted, strCaption);
				
				if (blDemo)
				{
					string strDemo = Bootstrap.StringLookup.GetString(763);
					DialogResult dr = TopMostMessageBox.Show(strDemo, strMessageBoxCaption);
				}
			
				// The output folder is opened through lookup 1011 only if it exists.
				if(Directory.Exists(savePath))
				{
					Process.Start(Bootstrap.StringLookup.GetString(1011), savePath);
				}
				try
				{ 
					Process.Start(GetDirectoryName(outputPathTextBox.Text.Trim()));	
				}
				catch{}
			}
			catch(Exception er)
			{
				// Exceptions outside the local catches end the run here, shown as their message
				// text.
				MessageBox.Show(er.Message);
			}
		}
	}
}
