-- MariaDB schema of the article directory. The database is named dbo, so that the
-- [dbo].[Table] names of the LINQ to SQL mappings resolve.
CREATE DATABASE IF NOT EXISTS dbo CHARACTER SET utf8mb4;
USE dbo;

CREATE TABLE IF NOT EXISTS Categories (
    CategoryID CHAR(36) CHARACTER SET ascii NOT NULL DEFAULT (UUID()) PRIMARY KEY,
    CategoryName VARCHAR(300) NOT NULL,
    CategorySort INT NOT NULL,
    MainCategory TINYINT(1) NOT NULL,
    ParentCategoryID CHAR(36) CHARACTER SET ascii NULL,
    UrlID INT NOT NULL AUTO_INCREMENT UNIQUE
) ENGINE=InnoDB;

CREATE TABLE IF NOT EXISTS ArticleTypes (
    ArticleTypeID CHAR(36) CHARACTER SET ascii NOT NULL DEFAULT (UUID()) PRIMARY KEY,
    ArticleTypeName VARCHAR(300) NOT NULL,
    Cost DECIMAL(19,4) NOT NULL
) ENGINE=InnoDB;

CREATE TABLE IF NOT EXISTS Articles (
    ArticleID CHAR(36) CHARACTER SET ascii NOT NULL DEFAULT (UUID()) PRIMARY KEY,
    UrlID INT NOT NULL AUTO_INCREMENT UNIQUE,
    ArticleTitle VARCHAR(300) NOT NULL,
    SubmitterName VARCHAR(300) NOT NULL,
    SubmissionDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    IsLive TINYINT(1) NOT NULL,
    IsFeatured TINYINT(1) NOT NULL,
    ArticleSnippet LONGTEXT NOT NULL,
    ArticleContent LONGTEXT NOT NULL,
    Resource LONGTEXT NULL,
    CategoryID CHAR(36) CHARACTER SET ascii NOT NULL,
    SubmitterIP VARCHAR(100) NOT NULL,
    Email VARCHAR(100) NOT NULL,
    ArticleTypeID CHAR(36) CHARACTER SET ascii NOT NULL,
    FOREIGN KEY (CategoryID) REFERENCES Categories (CategoryID),
    FOREIGN KEY (ArticleTypeID) REFERENCES ArticleTypes (ArticleTypeID)
) ENGINE=InnoDB;
