/*
 * Keeps one edit document per image in a dictionary keyed by the Image, as its equality defines.
 * The document is created on the first request, and later requests for an equal image return that
 * same document. Documents stay until they are removed one at a time or the whole workspace is
 * cleared.
 */
using System;
using System.Collections.Generic;
using Inkjet.Core;
using Inkjet.Core.Media;

using Inkjet.Diagnostics;
using Inkjet.Localization;
namespace Inkjet.Editing
{
    /// <summary>
    /// 此类用于模拟Edit操作空间（里面会放置各种编辑过的文档用于撤销操作.并索引修改过的文档）
    /// </summary>
    public class EditWorkspace : IEditWorkspace
    {
        /// <summary>
        /// Entries are added only by GetEditDocument, and only when the key is absent, so an
        /// existing document is never overwritten.
        /// </summary>
        private readonly IDictionary<Image, IEditDocument> m_EditDocuments = new Dictionary<Image, IEditDocument>();

        /// <summary>
        /// 根据<see creg="Image"/>获取对应的<see creg="EditDocument"/>
        /// </summary>
        /// <param name="image">图像文件</param>
        /// <returns>EditDocument</returns>
        public IEditDocument GetEditDocument( Image image )
        {
            if ( image == null )
            {
                throw new ArgumentNullException("image");
            }

            IEditDocument document;
            if ( m_EditDocuments.ContainsKey(image) )
            {
                document = m_EditDocuments[image];
            }
            else
            {
                // This is the first request for this image, so the new document is stored and the
                // next call with an equal image returns this same instance.
                document = new EditDocument(image);
                m_EditDocuments[image] = document;
            }

            return document;
        }

        /// <summary>
        /// 删除<see creg="Image"/>对应的<see creg="EditDocument"/>
        /// </summary>
        /// <param name="image">编辑过的图像名称</param>
        /// <returns></returns>
        public bool RemoveEditDocument( Image image )
        {
            if ( image == null )
            {
                throw new ArgumentNullException("image");
            }

            // Returns false when no document was stored for the image, so a second removal just
            // returns false.
            return m_EditDocuments.Remove(image);
        }

        /// <summary>
        /// 清空所有编辑过的图像文件
        /// </summary>
        public void ClearWorkspace()
        {
            // Drops every stored document, and the next GetEditDocument call for any image builds
            // a fresh one.
            m_EditDocuments.Clear();
        }
    }
}
