using System.IO;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Facebook
{
    public class PhotoCollection : FacebookSynchronizableCollectionBase<Photo>
    {
        /// <summary>
        /// Вставляет фотографию
        /// </summary>
        /// <param name="item">Вставляемая фотография</param>
        /// <returns>Вставленную фотографию</returns>
        public Photo InsertItem(Photo item)
        {
            var index = IndexOf(item);
            item.Id = Facebook.CreatePhoto(item.ParentId, item.SourcePicture.FileName, item.SourcePicture.Stream, item.Message, item.Place, item.NoStory);
            if (index == -1)
                Insert(0, item);
            return item;
        }

        /// <summary>
        /// Удаляет фотографию
        /// </summary>
        /// <param name="item">Удаляемая фотография</param>
        /// <returns>Удаленную фотографию</returns>
        public Photo DeleteItem(Photo item)
        {
            var index = IndexOf(item);
            Facebook.DeletePhoto(item.ParentId, item.Id);

            if (index != -1)
                RemoveAt(index);

            return item;
        }

        /// <summary>
        /// Добавляет фотографию для отправки на сервер
        /// </summary>
        /// <param name="sourceFileName">Исходный файл</param>
        /// <param name="sourceStream">Исходный поток</param>
        /// <param name="message">Сообщение</param>
        /// <param name="place">Место</param>
        /// <param name="noStory">Закрыт ли для всех</param>
        /// <returns></returns>
        public Photo InsertItem(string sourceFileName, Stream sourceStream,
            string message = null, string place = null, bool noStory = false)
        {
            var item = Insert(0);
            item.ItemState = ItemState.InsertedInClient;

            item.SourcePicture.FileName = sourceFileName;
            item.SourcePicture.Stream = sourceStream;
            item.Message = message;
            item.Place = place;
            item.NoStory = noStory;
            return item;
        }

        /// <summary>
        /// Помечает для удаления фотографию с указанным номером
        /// </summary>
        /// <param name="index">Номер фотографии в коллекции</param>
        /// <returns>Помеченную фотографию</returns>
        public Photo DeleteItem(int index)
        {
            this[index].Delete();
            return this[index];
        }
    }
}
